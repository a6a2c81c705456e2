/*
 * Splash and asset-loading screen driven by observer events: bundle status text, download progress
 * and a sync-finished signal arrive through listeners registered in Awake. StartLoad swaps the
 * splash image for the title and clears the percentage text. When syncing finishes, HideSplash
 * enables the menu objects, disables this screen, shows the top player bar and asks MainMenu to
 * show any opened special packs.
 */
using System;
using System.Collections;
using ObserverFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingSplash : MonoBehaviour
{
    public static LoadingSplash s_Instance;
    public GameObject splash;
    public GameObject title;
    public GameObject[] lstObjectAction;
    public GameObject panelCheckInternet;
    public PanelNotice panelNotice;
    public Text textStatus;
    public Image progress;
    public Text textProgress;
    public float SpeedLoad = 5.0f;
    private void Awake()
    {
        s_Instance = this;
        // Each listener casts param directly, so posters must send a bool, a string and a float
        // respectively; any other type throws InvalidCastException.
        this.RegisterListener(EventID.AssetBundleSynced, (sender, param) =>
        {
            HideSplash((bool)param);
        });
        this.RegisterListener(EventID.AssetBundleStatus, (sender, param) =>
        {
            SetStatus((string)param);
        });
        this.RegisterListener(EventID.DownloadStatus, (sender, param) =>
        {
            SetProgress((float)param);
        });

        splash.SetActive(true);
        title.SetActive(false);
    }


    public void StartLoad()
    {
        title.SetActive(true);
        splash.SetActive(false);
        textProgress.text = string.Empty;
    }

    public void SetStatus(string status)
    {
        textStatus.text = status;
    }

    /// <summary>
    /// Expects 0 to 1: a value of 0.456 fills 45.6% of the bar and shows "46%".
    /// </summary>
    public void SetProgress(float value)
    {
        progress.fillAmount = value;
        textProgress.text = string.Format("{0}%", Mathf.RoundToInt(value * 100f));
    }

    public void HideSplash(bool param)
    {
        for (int i = 0; i < lstObjectAction.Length; i++)
        {
            lstObjectAction[i].SetActive(true);
        }
        // Disabling this object removes the loading UI; the menu objects are enabled first.
        gameObject.SetActive(false);
        UITopPlayerInfo.s_Instance.gameObject.SetActive(true);
        if (panelNotice != null)
        {
            panelNotice.CheckFirstTime();
        }

        MainMenu.Instance.InitGameWhenLoadingScreen();
        Debug.Log("hide splash screen");
    }


    /// <summary>
    /// Restarts from the scene at build index 0.
    /// </summary>
    public void ButtonRetry()
    {
        SceneManager.LoadScene(0);
    }

    public void ButtonExit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Coroutine that passes true to the callback when the WWW request completes without error, and
    /// false otherwise.
    /// </summary>
    IEnumerator _checkInternetConnection(Action<bool> action)
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }
}
