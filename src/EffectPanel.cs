/*
 * Base behaviour for panels that close with an animation. BtnClose plays a sound, cross-fades to
 * FadeOut and sets the close flag. Update then deactivates the parent once the scale reaches zero.
 * OnEnable resets the flag and fetches the Animator each time the panel opens.
 */
using UnityEngine;
using UnityEngine.UI;


public class EffectPanel : MonoBehaviour
{
    protected Animator m_Animator;
    protected bool m_IsClose;
    protected string m_AnimFadeIn = "FadeIn";
    protected string m_AnimFadeOut = "FadeOut";

    protected void Init()
    {
        m_IsClose = false;
        m_Animator = GetComponent<Animator>();
    }

    void OnEnable()
    {
        Init();
    }

    protected void HidePanel()
    {
        // The flag stops a zero scale from closing the panel at other times, and the scale check
        // waits until the fade-out has finished.
        if (transform.localScale == Vector3.zero && m_IsClose)
        {
            transform.parent.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        HidePanel();
    }

    protected void SwitchAnimation(string animationName)
    {
        if (m_Animator != null)
        {
            // Skipped when already in that state, so repeated calls don't restart the animation.
            if (!m_Animator.GetCurrentAnimatorStateInfo(0).IsName(animationName))
                m_Animator.CrossFade(animationName, 0f);
        }
    }

    public void BtnClose(SoundType soundType = SoundType.Click)
    {
        // The sound is skipped when SoundManager.Instance is missing, but the close still runs.
        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlayOnShoot(soundType);
        }
        SwitchAnimation(m_AnimFadeOut);
        m_IsClose = true;
    }
}
