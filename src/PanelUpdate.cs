/*
 * Update prompt buttons: one opens the platform store page for this app's identifier, and the
 * other hides the panel and the notifier's character.
 */
using UnityEngine;

public class PanelUpdate : MonoBehaviour
{
    public void UpdateGame()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);

        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    public void Hide()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);

        NotifyInfo.Instance.character.SetActive(false);

        this.gameObject.SetActive(false);
    }
}
