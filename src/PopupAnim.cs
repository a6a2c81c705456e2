/*
 * Scale-pop animation for popups using a 0.2 second DOTween scale tween. Show activates the
 * object, starts it from zero scale and grows it to full size, and turns on the optional backdrop
 * only once the grow finishes. Hide ends by deactivating both the backdrop and the object in the
 * tween's completion callback.
 */
using DG.Tweening;
using UnityEngine;

public class PopupAnim : MonoBehaviour
{
    public GameObject backgroundBlack;
    float m_EffectAnim = 0.2f;

    public virtual void Show()
    {
        gameObject.SetActive(true);
        // The backdrop is off while the popup grows and turns on in the completion callback below;
        // the null check makes it optional.
        if (backgroundBlack) backgroundBlack.SetActive(false);
        transform.localScale = Vector3.zero;
        Tweener tweener = transform.DOScale(Vector3.one, m_EffectAnim);
        tweener.OnComplete(() =>
        {
            transform.localScale = Vector3.one;
            if (backgroundBlack) backgroundBlack.SetActive(true);
        });
    }

    public virtual void Hide()
    {
        if (backgroundBlack) backgroundBlack.SetActive(true);
        // Scale is set to zero at once; after the 0.2 second tween completes, the backdrop and the
        // object are turned off.
        transform.localScale = Vector3.zero;
        Tweener tweener = transform.DOScale(Vector3.zero, m_EffectAnim);
        tweener.OnComplete(() =>
        {
            transform.localScale = Vector3.zero;
            if (backgroundBlack) backgroundBlack.SetActive(false);
            gameObject.SetActive(false);
        });
    }
}
