/*
 * Shows an expanding ring. When enabled it waits for the asset bundle and loads its sprite by
 * name, resets the scale to 1, then grows it 0.15 per step about every 0.01 s. Once the x scale
 * passes 3 it calls EnemyGenerator.FreezeEnemy with null and disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FreezeNova : MonoBehaviour
{
    public const string NOVA_NAME = "car_main_christmas_ability_effect_01.png";
    public const float SCALE_RATIO = 0.15f;

    private Vector2 m_ClampSize = new Vector2(3, 3);

    private void OnEnable()
    {
        StartCoroutine(Act());
    }

    IEnumerator Nova()
    {
        Vector3 tempScale = transform.localScale;
        // Starting from 1, x reaches 2.95 after 13 steps and 3.10 after 14, which ends the loop.
        // The two-argument Vector3 sets z to 0.
        while (transform.localScale.x <= m_ClampSize.x)
        {
            transform.localScale = new Vector3(tempScale.x += SCALE_RATIO, tempScale.y += SCALE_RATIO);
            yield return new WaitForSeconds(0.01f);
        }
        EnemyGenerator.Instance.FreezeEnemy(null);
        gameObject.SetActive(false);
    }

    IEnumerator WaitAsset()
    {
        yield return new WaitUntil(() => AssetBundleManager.Instance.loadDone);
        GetComponent<SpriteRenderer>().sprite = AssetBundleManager.Instance.GetObjectByName(AssetBundleType.christmasmain, NOVA_NAME) as Sprite;
    }

    IEnumerator Act()
    {
        yield return StartCoroutine(WaitAsset());
        transform.localScale = new Vector3(1, 1, 1);
        StartCoroutine(Nova());
    }
}
