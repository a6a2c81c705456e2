/*
 * One leaderboard row: fills avatar, name, score and rank from a user record.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCenterScore : MonoBehaviour
{
	public Texture2D defaultAvatar;
	public Text txtName;
	public Text txtScore;
	public Text txtRaking;
	public RawImage avatar;

	public void SetValue(PlayFabUserData userdata)
	{
		// The default is set first so a reused row never keeps an earlier avatar.
		avatar.texture = defaultAvatar;

		// Avatar priority: the logged-in player's own avatar when the ID matches, else a cached
		// world player's, else defaultAvatar.
		if (userdata.PlayfabID == PlayFabsControl.s_Instance.CustomIDLogin
		    && PlayFabsControl.s_Instance.currentPlayer.Avatar != null)
		{
			avatar.texture = PlayFabsControl.s_Instance.currentPlayer.Avatar;
		}
		else if (PlayFabsControl.s_Instance.worldPlayers.ContainsKey(userdata.PlayfabID)
		         && PlayFabsControl.s_Instance.worldPlayers[userdata.PlayfabID].Avatar != null)
		{
			avatar.texture = PlayFabsControl.s_Instance.worldPlayers[userdata.PlayfabID].Avatar;
		}

		txtName.text = userdata.Name;
		txtScore.text = userdata.Score.ToString();
		// ID is zero-based, so ID 0 shows rank 1.
		txtRaking.text = (userdata.ID + 1).ToString();
	}

}
