/*
 * Makes imgNotice pulse forever by tweening its alpha to 1 and then to 0, half a second each, in
 * an endlessly looping DOTween sequence that keeps the colour's RGB.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EffectNotice : MonoBehaviour
{

    public Image imgNotice;

    private void Start()
    {
        var colorStart = imgNotice.color;
        var colorEnd = colorStart;
        var colorEnd1 = colorStart;
        colorEnd.a = 1.0f;
        colorEnd1.a = 0.0f;
        
        var tweenUp = imgNotice.DOColor(colorEnd, 0.5f);
        var tweenDown = imgNotice.DOColor(colorEnd1, 0.5f);
        var seq = DOTween.Sequence();
        seq.Append(tweenUp);
        seq.Append(tweenDown);
        seq.SetLoops(-1);
        
        seq.Play();
    }
}
