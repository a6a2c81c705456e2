/*
 * Fades a full-screen black RawImage with DOTween. ShowFade shows the loading text, fades alpha
 * from 0 to 0.8, then runs the callback. HideLoading hides the text, fades from 1 to 0, then
 * deactivates the object. ProgressLoading sets the alpha directly. SetUpdate(true) makes the
 * tweens ignore Time.timeScale.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class Fade : MonoBehaviour {
    public RawImage black;
    public GameObject textLoading;
    private Color colorBlack;
    private float effectFade = 0.5f;
    void Start() {
        // The cached colour lets each method change only the alpha channel.
        colorBlack = black.color;
    }
    [ContextMenu("ShowFade")]
    public void ShowFade(System.Action myActiveEnd)
    {
        textLoading.SetActive(true);
        gameObject.SetActive(true);
        colorBlack.a = 0;
        black.color = colorBlack;
        black.DOFade(0.8f, effectFade).SetUpdate(true).OnComplete(delegate ()
        {
            myActiveEnd();
        });        
    }
    [ContextMenu("HideLoading")]
    public void HideLoading()
    {
        textLoading.SetActive(false);
        colorBlack.a = 1; 
        black.color = colorBlack;
        black.DOFade(0, effectFade).SetUpdate(true).OnComplete(delegate () {
            gameObject.SetActive(false);
        });
    }

    public void ProgressLoading(float value)
    {
        colorBlack.a = value;
        black.color = colorBlack;
    }
}
