/*
 * Drives an info panel. Start writes the app version into a label. ShowPanel activates the object,
 * plays a transition sound, sets the Animator's "state" bool to true and logs the screen. Hide
 * plays a sound and only flips that bool back.
 */
using UnityEngine;
using UnityEngine.UI;

public class About : MonoBehaviour
{
    public Animator myAnim;
    public Text txtVersion;

    void Start()
    {
        txtVersion.text = "Version " + Application.version;
    }
    public void ShowPanel()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.MenuTrasitionIn);
        this.gameObject.SetActive(true);
        myAnim.SetBool("state", true);
        GoogleAnalyticsControl.instance.LogScreen(ScreenLog.Info);

    }

    public void Hide()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.MenuTrasitionOut);
        // The GameObject stays active here; only the animator state changes.
        myAnim.SetBool("state", false);
    }
    public void ButtonMoreGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }
}
