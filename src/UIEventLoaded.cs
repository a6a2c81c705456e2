/*
 * Swaps between Christmas and normal decorations. It shows the normal set at once, and after
 * PlayFab title data loads it switches to the Christmas set if eventXmas is nonzero. ShowEvent and
 * HideEvent can also be run from the component's context menu in the editor.
 */
using System.Collections;
using UnityEngine;

public class UIEventLoaded : MonoBehaviour
{
    public GameObject[] lstObjectChristmas;
    public GameObject[] lstObjectNormalHide;



    private void Start()
    {
        StartCoroutine(IELoadChristmas());
    }

    IEnumerator IELoadChristmas()
    {
        // Applying the normal look before waiting keeps Christmas objects hidden until the flag is
        // known.
        HideEvent();
        yield return new WaitUntil(() =>
        {
            return PlayFabsControl.s_Instance.isLoadTitleDataDone;
        });
        if (PlayFabsControl.s_Instance.eventXmas != 0)
        {
            ShowEvent();
        }
        else
        {
            HideEvent();
        }
    }

    [ContextMenu("ShowEvent")]
    void ShowEvent()
    {
        for (int i = 0; i < lstObjectChristmas.Length; i++)
        {
            lstObjectChristmas[i].SetActive(true);
        }
        for (int i = 0; i < lstObjectNormalHide.Length; i++)
        {
            lstObjectNormalHide[i].SetActive(false);
        }
    }
    [ContextMenu("Hide Event")]
    void HideEvent()
    {
        for (int i = 0; i < lstObjectChristmas.Length; i++)
        {
            lstObjectChristmas[i].SetActive(false);
        }
        for (int i = 0; i < lstObjectNormalHide.Length; i++)
        {
            lstObjectNormalHide[i].SetActive(true);
        }
    }
}
