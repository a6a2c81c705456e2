/*
 * Share panel: each button stops looped sound and plays a click. Then it closes the panel, opens a
 * Twitter status page carrying the store link, or hands a screenshot share to FacebookManager.
 */
using UnityEngine;

public class PanelShareThisGame : MonoBehaviour
{
	public void ShowPanel()
	{
		gameObject.SetActive(true);
	}

	public void HidePanel()
	{
		gameObject.SetActive(false);
	}

	public void ButtonExit()
	{
		SoundManager.Instance.StopSoundLoop();
		SoundManager.Instance.PlayOnShoot(SoundType.Click);
		HidePanel();
	}

	public void ButtonShareTwitter()
	{
		SoundManager.Instance.StopSoundLoop();
		SoundManager.Instance.PlayOnShoot(SoundType.Click);
		string url = "http://twitter.com/home?status=Very good game Riot Way Highway\n" 
			+ System.Uri.EscapeUriString("https://itunes.apple.com/us/app/riot-war-highway/id0000000000?ls=1&mt=8");
		// The link opened is the Play Store page for Application.identifier, escaped with
		// EscapeUriString.
		url = "http://twitter.com/home?status=Very good game Riot Way Highway\n" + System.Uri.EscapeUriString("https://play.google.com/store/apps/details?id=" + Application.identifier);
		Application.OpenURL(url);
		GoogleAnalyticsControl.instance.LogSocialShareTwitter();
	}

	public void ButtonShareFB()
	{
		SoundManager.Instance.StopSoundLoop();
		FacebookManager.IsNeedCancelMessage = false;
		SoundManager.Instance.PlayOnShoot(SoundType.Click);
		FacebookManager.Instance.ShareScreenshot();
	}

}
