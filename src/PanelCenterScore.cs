/*
 * On enable, shows the player and the neighbouring entries of the world leaderboard in up to three
 * rows, and gives the entry above the player to the rival car. Rows past the end of the list or
 * with a negative score are hidden. With no login or no world leaderboard loaded, it hides the
 * rows and the rival and closes itself.
 */
using UnityEngine;

public class PanelCenterScore : MonoBehaviour
{
	public ItemCenterScore[] lstItemCenterScore;
    public EnemyUserManager enemeyUser;

	void OnEnable()
	{
		enemeyUser.userCar.SetActive(false);
		if (PlayFabsControl.s_Instance == null || PlayFabsControl.s_Instance.CustomIDLogin == string.Empty)
		{
			Debug.Log("PlayFabsControl not login");
			// hide and return
			for (int i = 0; i < lstItemCenterScore.Length; i++)
			{
				lstItemCenterScore[i].gameObject.SetActive(false);
			}

            enemeyUser.gameObject.SetActive(false);
			gameObject.SetActive(false);
			return;
		}

		PlayFabLeaderboard worldLeaderboard = PlayFabsControl.s_Instance.leaderboard[(int)LeaderboardConstants.World];
		if (worldLeaderboard == null)
		{
			// hide and return
			for (int i = 0; i < lstItemCenterScore.Length; i++)
			{
				lstItemCenterScore[i].gameObject.SetActive(false);
			}

            enemeyUser.gameObject.SetActive(false);
            gameObject.SetActive(false);
			return;
		}

		// start is the player's index in leaderboardAroundUser and sets which three entries fill
		// the rows.
		int start = worldLeaderboard.currentPlayer.leaderboardAroundUserID;
		if (start > 0)
		{
            enemeyUser.gameObject.SetActive(true);
            // The rival is the entry just above the player.
            enemeyUser.Init(worldLeaderboard, start - 1);
			// get player, u, d
			for (int i = start - 1; i < start + 2; i++)
			{
				if (i < worldLeaderboard.leaderboardAroundUser.Count)
				{
					lstItemCenterScore[i - start + 1].gameObject.SetActive(true);
					lstItemCenterScore[i - start + 1].SetValue(worldLeaderboard.leaderboardAroundUser[i]);
					// A row with a negative score is hidden after it is filled.
					if (worldLeaderboard.leaderboardAroundUser[i].Score < 0)
					{
						lstItemCenterScore[i - start + 1].gameObject.SetActive(false);
					}
				}
				else
				{
					lstItemCenterScore[i - start + 1].gameObject.SetActive(false);
				}
			}
		}
		else
		{
            // Below 1 there is no one above the player, so the rival is hidden; start 0 shows
            // entries 0 to 2 and a negative start hides every row.
            enemeyUser.gameObject.SetActive(false);
            if (start == 0)
			{
				Debug.Log("Player is top. No user enemy.");
				for (int i = 0; i < 3; i++)
				{
					if (i < worldLeaderboard.leaderboardAroundUser.Count)
					{
						lstItemCenterScore[i].gameObject.SetActive(true);
						lstItemCenterScore[i].SetValue(worldLeaderboard.leaderboardAroundUser[i]);
						if (worldLeaderboard.leaderboardAroundUser[i].Score < 0)
						{
							lstItemCenterScore[i].gameObject.SetActive(false);
						}
					}
					else
					{
						lstItemCenterScore[i].gameObject.SetActive(false);
					}

				}
			}
			else //getted error || not login
				for (int i = 0; i < lstItemCenterScore.Length; i++)
					lstItemCenterScore[i].gameObject.SetActive(false);
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}

/// <summary>
/// Indexes into PlayFabsControl.leaderboard; World is slot 0.
/// </summary>
public enum LeaderboardConstants
{
	World = 0,
	Weekly = 1,
	Daily = 2,
	Event = 3,
	Networth = 4,
}
