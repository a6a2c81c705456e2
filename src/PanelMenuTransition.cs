/*
 * Shows and hides a menu panel through the Animator bool "state", playing sounds only when a
 * SoundManager exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelMenuTransition : MonoBehaviour
{
    public Animator myAnim;
    public virtual void ShowPanel()
    {
        if(SoundManager.Instance)
            SoundManager.Instance.PlayOnShoot(SoundType.MenuTrasitionIn);
        gameObject.SetActive(true);
        myAnim.SetBool("state", true);
    }

    /// <summary>
    /// Only flips the flag; the object stays active until EventEndAnim is called.
    /// </summary>
    public virtual void Hide()
    {
        if (SoundManager.Instance)
            SoundManager.Instance.PlayOnShoot(SoundType.MenuTrasitionOut);
        myAnim.SetBool("state", false);
    }

    public void EventEndAnim()
    {
        gameObject.SetActive(false);
    }

    public bool getAtion()
    {
        return gameObject.activeSelf;
    }
}
