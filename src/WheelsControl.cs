/*
 * Animates two wheel renderers with the same frame. When enabled, it waits for the christmasmain
 * bundle and fills wheels by name. It then cycles the frames on short waits for as long as the
 * parent object stays active, so renderers needs at least two entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WheelsControl : MonoBehaviour
{
    public SpriteRenderer[] renderers;
    public Sprite[] wheels;
    public string[] wheelsNames;

    private void OnEnable()
    {
        StartCoroutine(Animate());  
    }

    IEnumerator Animate()
    {
        yield return StartCoroutine(WaitLoadAssetBundle());

        int id = 0;
        // The loop ends once the parent is inactive; the next OnEnable starts a fresh loop.
        while (gameObject.transform.parent.gameObject.activeInHierarchy)
        {
            // The modulo wraps the frame index. With 4 frames, id 5 shows frame 1.
            renderers[0].sprite = wheels[id % wheels.Length];
            renderers[1].sprite = wheels[id % wheels.Length];
            id++;
            // A WaitForSeconds cannot resume before the next frame, so frames advance at most once
            // per rendered frame.
            yield return new WaitForSeconds(0.01f);
        }
    }

    IEnumerator WaitLoadAssetBundle()
    {
        yield return new WaitUntil(() => AssetBundleManager.Instance.loadDone);
        AssetBundleInGame assetBundle = AssetBundleManager.Instance.assetBundleInGame[AssetBundleType.christmasmain.GetHashCode()];
        for (int i = 0; i < wheelsNames.Length; i++)
        {
            for (int j = 0; j < assetBundle.objectList.Count; j++)
            {
                if (assetBundle.objectList[j].name == wheelsNames[i] && assetBundle.objectList[j] is Sprite)
                {
                    wheels[i] = assetBundle.objectList[j] as Sprite;
                    // The first matching sprite wins for each name.
                    break;
                }
            }
        }
    }
}
