/*
 * Runs a multiplier reveal each time the object is enabled. Under the booster's time scale the
 * text grows and rises, flickers through the values 2 to 5, then settles on a random one, which is
 * written to GameConfig.NUMBER_MULTI_POINT. After a further 1.5 s times m_DeltaTime the text
 * hides, the sprite objects appear and the time scale is set back to 1. Disabling resets the
 * shared multiplier state.
 */
using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class EffectBoosterMultiPoint : EffectBooster
{
    private float m_Height = 0.772f;
    private float m_DeltaScale = 1.2f;

    public GameObject[] spritesObj;
    public TextMesh textMesh;
    public Color[] colors;

    /// <summary>
    /// The value rolled since the last disable, or 1 when none was rolled.
    /// </summary>
    private static ObscuredInt m_RandomIndex = 1;

    void OnEnable()
    {
        textMesh.GetComponent<MeshRenderer>().sortingLayerName = "UI";
        SetStateBeginText();
        SetValueText(1);
        StartCoroutine(ShowTextMesh());
    }

    IEnumerator ShowTextMesh()
    {
        SetTimeScale(m_DeltaTime);
        textMesh.gameObject.SetActive(true);
        // Grows from the zero scale set by SetStateBeginText; the value flicker starts only once
        // the rise tween completes.
        textMesh.transform.DOScale(Vector3.one, 1 * m_DeltaTime);
        textMesh.transform.DOLocalMove(new Vector3(0, m_Height), 1 * m_DeltaTime).OnComplete(() =>
        {
            StartCoroutine(SetValue());
        });
        yield return null;
    }

    IEnumerator SetValue()
    {
        // Two passes over 2 to 5 give eight changes, each 0.1 s times m_DeltaTime apart, before
        // the roll.
        for (int rate = 0; rate < 2; rate++)
        {
            for (int i = 2; i < 6; i++)
            {
                SetValueText(i);
                yield return new WaitForSeconds(0.1f * m_DeltaTime);
            }
        }
        // The integer overload excludes the upper bound, so the roll is 2, 3, 4 or 5.
        m_RandomIndex = Random.Range(2, 6);
        SetValueText(m_RandomIndex);
        GameConfig.NUMBER_MULTI_POINT = m_RandomIndex;
        textMesh.transform.DOShakeScale(0.5f*m_DeltaTime, 0.5f, 5, 360, true).SetLoops(3);

        yield return new WaitForSeconds(1.5f * m_DeltaTime);
        textMesh.gameObject.SetActive(false);
        for (int a = 0; a < spritesObj.Length; a++)
        {
            spritesObj[a].SetActive(true);
        }
        SetTimeScale(1f);
    }

    public void SetStateBeginText()
    {
        textMesh.transform.localPosition = Vector3.zero;
        textMesh.transform.localScale = Vector3.zero;
        for (int a = 0; a < spritesObj.Length; a++)
        {
            spritesObj[a].SetActive(false);
        }
        textMesh.gameObject.SetActive(false);
    }

    public void SetValueText(int value)
    {
        textMesh.text = "x" + value;
        // The value indexes colors directly, so the array needs entries up to index 5.
        textMesh.color = colors[value];
    }

    void WaitForReset()
    {
        GameConfig.NUMBER_MULTI_POINT = 1;
        // Divides by the value rolled in this use; if disabled before the roll, the divisor is 1.
        PlayerController.Instance.MulFactor = PlayerController.Instance.MulFactor / m_RandomIndex;
        m_RandomIndex = 1;
    }

    void OnDisable()
    {
        // The text shows only while the reveal runs; cut short, it would leave the game slowed.
        if (textMesh.gameObject.activeSelf)
            SetTimeScale(1f);
        WaitForReset();
    }
}
