/*
 * Shows a breakable shield whose sprite advances one stage per hit. Init, run on enable, shows the
 * first sprite, takes the stage count from the sprite array and turns on every order marker.
 * GetDamge receives the number of hits taken so far. It hides one marker counted from the end,
 * spawns debris from the pool and, on the last stage, starts Destroy, which hides the shield 0.2 s
 * later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EffectBoosterShield : EffectBooster 
{
    [Header("Data")]
    public Sprite[] sprites;

    [Header("Components")]
    public SpriteRenderer spriteRender;
    public GameObject[] imgsOrder;

    int m_NumStack;

    void OnEnable()
    {
        Init();
    }

    public void Init()
    {
        spriteRender.gameObject.SetActive(true);
        ShakeTransform(spriteRender.transform);
        spriteRender.sprite = sprites[0];
        m_NumStack = sprites.Length;
        for (int a = 0; a < imgsOrder.Length; a++)
        {
            imgsOrder[a].SetActive(true);
        }
    }

    public void GetDamge(int timeGet)
    {
        // With four sprites, hits 1, 2 and 3 hide markers 2, 1 and 0, so imgsOrder needs at least
        // sprites.Length - 1 entries.
        imgsOrder[m_NumStack - timeGet - 1].SetActive(false);
        // The first hit spawns only a piece; later hits also spawn a hedge effect.
        if (timeGet == 1)
        {
            PoolManager.Instance.GetFreeObject(PoolObject.EffectBoosterPiece, transform.position, true);
        }
        else
        {
            PoolManager.Instance.GetFreeObject(PoolObject.EffectBoosterHedge, transform.position, true);
            PoolManager.Instance.GetFreeObject(PoolObject.EffectBoosterPiece, transform.position, true);
        }
        ShakeTransform(spriteRender.transform);
        spriteRender.sprite = sprites[timeGet];
        if (timeGet == m_NumStack-1)
        {
            StartCoroutine(Destroy());
        }
    }

    IEnumerator Destroy()
    {
        ShakeTransform(spriteRender.transform);
        spriteRender.sprite = sprites[m_NumStack - 1];
        yield return new WaitForSeconds(0.2f);
        spriteRender.gameObject.SetActive(false);
        gameObject.SetActive(false);
        PoolManager.Instance.GetFreeObject(PoolObject.EffectBoosterHedge, transform.position, true);
        PoolManager.Instance.GetFreeObject(PoolObject.EffectBoosterPiece, transform.position, true);
    }

    void ShakeTransform(Transform trans)
    {
        trans.DOShakeScale(0.2f, 0.5f, 3, 360, true).OnComplete(() => 
        {
            trans.localScale = Vector3.one;
        });
    }
}
