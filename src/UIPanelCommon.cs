/*
 * Base panel behaviour in which each action plays the click sound before showing or hiding the
 * object, sharing a screenshot through FacebookManager, or saving one with ScreenshotManager. Hide
 * is virtual so subclasses can extend it. Saving runs as a coroutine on this object, and
 * ImageFinishedSaving is its callback, posting a "saved" notice.
 */
using DG.Tweening;
using UnityEngine;

public class UIPanelCommon : MonoBehaviour
{

		public void Show()
		{
				SoundManager.Instance.PlayOnShoot(SoundType.Click);
				gameObject.SetActive(true);
		}

		public virtual void Hide()
		{
				SoundManager.Instance.PlayOnShoot(SoundType.Click);
				gameObject.SetActive(false);
		}

		public void ShareScreenOnFacebook()
		{
				SoundManager.Instance.PlayOnShoot(SoundType.Click);
				FacebookManager.Instance.ShareScreenshot();
		}

		public void CaptureScreen()
		{
				SoundManager.Instance.PlayOnShoot(SoundType.Click);
				StartCoroutine(ScreenshotManager.Save("MyScreenShot", Application.productName, ImageFinishedSaving));
		}

		void ImageFinishedSaving()
		{
				NotifyInfo.Instance.SetInfo("Screenshot has been saved to library.", string.Empty, string.Empty, true, true, 0);
		}
}
