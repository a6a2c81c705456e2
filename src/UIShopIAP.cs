/*
 * Keeps both video buttons non-interactable from Start until the ad service reports an ad ready,
 * then enables them together.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Advertisements;

public class UIShopIAP : MonoBehaviour
{

    public Button btnVideoView;
    public Button btnVideoKey;

    private void Start()
    {
        StartCoroutine(watingShowBtnVideo());
    }

    IEnumerator watingShowBtnVideo()
    {
        btnVideoView.interactable = false;
        btnVideoKey.interactable = false;
        // Polls once per frame, at end of frame; if ads never become ready, the buttons stay
        // disabled.
        while (!Advertisement.IsReady())
        {
            yield return new WaitForEndOfFrame();
        }
        btnVideoView.interactable = true;
        btnVideoKey.interactable = true;
    }

    public void ButtonPack01()
    {


    }

    public void ButtonPack02()
    {


    }

    public void ButtonPack03()
    {


    }

    public void ButtonPack04()
    {

    }
}
