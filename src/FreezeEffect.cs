/*
 * Plays a freeze animation for one target Enemy. When enabled, it waits for the asset bundles and
 * fills its sprite arrays by name from the christmasmain bundle. It then runs a random frame
 * group, a two-second hold and the break frames, kills the target and disables itself. While the
 * target is active the effect drifts downward; once the target is gone or inactive, Update moves
 * it to the break frames and then disables it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GroupSprite
{
    /// <summary>
    /// names and effects match by index, so effects must be at least as long as names for the
    /// bundle lookup to fill it.
    /// </summary>
    public int id;
    public Sprite[] effects;
    public string[] names;
}
public class FreezeEffect : MonoBehaviour
{
    public const float FLOAT_SPEED = 1;

    public Enemy target;

    public Sprite[] breakEffect;
    public string[] breakEffectNames;
    public GroupSprite[] effectGroup;

    public SpriteRenderer spriteRenderer;

    // Update is called once per frame
    private void Update()
    {
        if (target && target.gameObject.activeInHierarchy)
        {
            // FLOAT_SPEED times 10 gives a drift of 10 units per second.
            gameObject.transform.position += Vector3.down * FLOAT_SPEED * 10f * Time.deltaTime;
        }
        else
        {
            StopCoroutine(Effect());
            StopCoroutine(EndEffect());
            StopCoroutine(BreakEffect());
            StopCoroutine(DoEffectSequence());
            gameObject.transform.position += Vector3.down * FLOAT_SPEED * 10f * Time.deltaTime;
            StartCoroutine(DoBreakEffect());
        }
    }
    private void OnEnable()
    {
        StartCoroutine(Act());
    }

    /// <summary>
    /// Stopping all coroutines on disable means the next OnEnable restarts the whole sequence from
    /// Act.
    /// </summary>
    private void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator Effect()
    {
        // Random.Range with ints excludes the upper bound, so group is 0 or 1 and effectGroup
        // needs at least two entries.
        int group = Random.Range(0, 2);
        int id = 0;
        // Each frame shows for 0.1 s, so a 6-frame group lasts about 0.6 s.
        while (id < effectGroup[group].effects.Length)
        {
            spriteRenderer.sprite = effectGroup[group].effects[id % effectGroup[group].effects.Length];
            id++;
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator EndEffect()
    {
        float timeCount = 0;
        // Waits about two seconds of scaled time without changing anything.
        while (timeCount < 2f)
        {
            timeCount += Time.deltaTime;
            yield return null;
        }
    }
    IEnumerator BreakEffect()
    {
        int id = 0;
        while (id < breakEffect.Length)
        {
            // Break frames advance every 0.05 s, twice the rate of the effect group frames.
            spriteRenderer.sprite = breakEffect[id % breakEffect.Length];
            id++;
            yield return new WaitForSeconds(0.05f);
        }
    }
    IEnumerator DoBreakEffect()
    {
        yield return StartCoroutine(BreakEffect());
        gameObject.SetActive(false);
    }
    IEnumerator DoEffectSequence()
    {
        yield return StartCoroutine(Effect());
        yield return StartCoroutine(EndEffect());
        yield return StartCoroutine(BreakEffect());
        // The target dies only after the full sequence has run.
        target.Die(false);
        gameObject.SetActive(false);
    }

    IEnumerator WaitAsset()
    {
        yield return new WaitUntil(() => AssetBundleManager.Instance.loadDone);
        // The bundle slot is chosen by the enum's hash code, which for an enum is its underlying
        // value.
        AssetBundleInGame bundle = AssetBundleManager.Instance.assetBundleInGame[AssetBundleType.christmasmain.GetHashCode()];
        for(int i = 0; i < breakEffectNames.Length; i++)
        {
            for(int j = 0; j < bundle.objectList.Count; j++)
            {
                // A match needs both the same name and a Sprite. There is no break, so a later
                // duplicate name in the bundle overwrites an earlier one.
                if(breakEffectNames[i] == bundle.objectList[j].name && bundle.objectList[j] is Sprite)
                {
                    breakEffect[i] = bundle.objectList[j] as Sprite;
                }
            }
        }
        foreach(GroupSprite group in effectGroup)
        {
            for (int i = 0; i < group.names.Length; i++)
            {
                for (int j = 0; j < bundle.objectList.Count; j++)
                {
                    if (group.names[i] == bundle.objectList[j].name && bundle.objectList[j] is Sprite)
                    {
                        group.effects[i] = bundle.objectList[j] as Sprite;
                    }
                }
            }
        }


    }

    IEnumerator Act()
    {
        yield return StartCoroutine(WaitAsset());
        StartCoroutine(DoEffectSequence());
    }

}
