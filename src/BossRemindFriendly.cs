/*
 * Plays the reminder animation once on Start unless EnemyGenerator reports a visible boss, then
 * plays the exit animation five seconds later through Invoke.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public class BossRemindFriendly : MonoBehaviour 
{
    public Image imgGirl;
    public Image imgBoss;
    public Text txtMessage;
    public Animator animator;

    public void Start()
    {
        Show();
    }

    public void Show()
    {
        if (EnemyGenerator.Instance.IsBossVisible)
        {
            return;
        }
        // A fade duration of 0 switches to the state at once.
        animator.CrossFade("RemindFriendly", 0);
        Invoke("Hide", 5f);
    }

    public void Hide()
    {
        animator.CrossFade("RemindFriendlyOut", 0);
    }
}
