/*
 * Shows a sprite overlay loaded by name from the christmasmain bundle. When enabled it resets the
 * alpha to 0 and uses DOTween to fade in over 1 s. It waits 5 s from the start of the fade-in,
 * fades out over 0.5 s and deactivates when that tween completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class FreezeScene : MonoBehaviour
{

    public const string FREEZE_SCENE_NAME = "car_main_christmas_ability_effect_02.png";

    public SpriteRenderer spriteRenerer;

    private void OnEnable()
    {
        StartCoroutine(Act());
    }

    IEnumerator DoFade()
    {
        spriteRenerer.DOFade(1f, 1f);
        // The wait starts along with the fade-in, so the overlay is fully visible for about 4 s.
        yield return new WaitForSeconds(5f);
        spriteRenerer.DOFade(0f, .5f).OnComplete(delegate() 
        {
            gameObject.SetActive(false);
        });
    }


    IEnumerator WaitAsset()
    {
        yield return new WaitUntil(() => AssetBundleManager.Instance.loadDone);
        GetComponent<SpriteRenderer>().sprite = AssetBundleManager.Instance.GetObjectByName(AssetBundleType.christmasmain, FREEZE_SCENE_NAME) as Sprite;
    }

    IEnumerator Act()
    {
        yield return StartCoroutine(WaitAsset());
        // White with alpha 0 leaves the sprite's colours unchanged and starts it invisible.
        spriteRenerer.color = new Color(Color.white.r, Color.white.g, Color.white.b, 0);
        
        StartCoroutine(DoFade());
    }
}
