/*
 * A scene-persistent singleton that owns shared UI: the notification popup, the quit dialog opened
 * by Escape, the fade-and-load scene transition, the loading chat box and an internet check. Awake
 * keeps the first instance alive across scene loads and destroys any later copy. SetInfo writes
 * the popup text and then Show activates the popup together with its parent. LoadScene starts the
 * async load only once the fade has finished, and hides the loading screen and runs the caller's
 * callback only after the load reports done.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NotifyInfo : MonoBehaviour
{
    public PanelRewardItem panelRewardItem;
    public GameObject notificationObject;
    public GameObject character;
    public GameObject loading;

    public Text TxtDescription;
    public GameObject panelQuitGame;
    [Space(10)]
    public CrossPromotionItem crossPromotionItem;
    public GameObject panelCrossPromotion;
    public GameObject panelUpdate;

    public Fade fadeLoading;

    AsyncOperation m_AsyncLoadScene;

    public Chatbox chatBoxLoading;

    #region Singleton

    public static NotifyInfo Instance;

    public static NotifyInfo GetInstance
    {
        get
        {
            if (Instance != null)
            {
                return Instance;
            }
            return null;
        }
    }

    #endregion Singleton

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            // Destroy takes effect at the end of the frame, so the line below still runs on the
            // duplicate.
            Destroy(gameObject);
        }
        character.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape opens the quit dialog only while the active scene is named "MainMenu"; in
            // every other scene the key is ignored here.
            if (SceneManager.GetActiveScene().name == "MainMenu")
            {
                SoundManager.Instance.PlayOnShoot(SoundType.Click);
                panelQuitGame.SetActive(true);
            }
        }
    }

    public void ShowNotifyInfo(float time = 0)
    {
        Show();
        
    }

    public void SetInfo(string description, string count, string nameItem, bool isShowPopUp = true, bool isShowCoin = true, float time = 0)
    {
        // Example: ("You got", "5", "Gems") gives "You got<color=#FF9D45FF> 5</color> Gems", a
        // rich-text string in which only the count is coloured.
        TxtDescription.text = description + "<color=#FF9D45FF> " + count + "</color> " + nameItem;
        // With isShowPopUp false, only the text changes and the popup keeps its current state.
        if (isShowPopUp)
        {
            ShowNotifyInfo(time);
        }
    }

    public void SetInfo(string description, float time = 0)
    {
        TxtDescription.text = description;
        ShowNotifyInfo(time);
    }

    public void BtnClose()
    {
        notificationObject.GetComponent<EffectPanel>().BtnClose(SoundType.Click);
    }

    /// <summary>
    /// The result reaches the caller later, through the callback, after the request finishes; the
    /// coroutine needs this object to be active.
    /// </summary>
    public void CheckInternetConnection(Action<bool> action)
    {
        StartCoroutine(_checkInternetConnection((isConnected) =>
        {
            action.Invoke(isConnected);
        }));
    }
    IEnumerator _checkInternetConnection(Action<bool> action)
    {
        WWW www = new WWW("https://google.com");
        yield return www;
        // Any request error counts as offline, and a response without an error counts as
        // connected.
        if (www.error != null)
        {
            action.Invoke(false);
        }
        else
        {
            action.Invoke(true);
        }
    }

    void PlaySoundNotification()
    {
    }

    void Show()
    {
        notificationObject.SetActive(true);
        // A close (EffectPanel) turns off the popup's holder, so it is turned back on.
        notificationObject.transform.parent.gameObject.SetActive(true);
        // The sound is skipped when SoundManager.Instance is null or destroyed; the popup still
        // shows.
        if (SoundManager.Instance)
            SoundManager.Instance.PlayOnShoot(SoundType.Notification);
    }

    public void ButtonCloseCrossPromotion()
    {
        CrossPromotionController.Instance.ButtonClose();
    }

    #region Button UI Quit game.
    public void ButtonCancel()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        panelQuitGame.SetActive(false);
    }

    public void ExitGame()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        Application.Quit();
    }
    #endregion

    #region Load Scene

    public void LoadScene(SceneName sceneName, Action _callback = null)
    {
        // The load starts only inside the fade's completion callback, so the scene is swapped
        // while the screen is already covered.
        fadeLoading.ShowFade(() =>
        {
            StartCoroutine(ActionLoadScene(sceneName.ToString(), _callback));

        });
    }
    IEnumerator ActionLoadScene(string _sceneName, Action _callback = null)
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(_sceneName);

        // Polls every frame until the async load is done. Because this object is kept across scene
        // loads, the coroutine survives the scene change and the callback runs in the new scene.
        yield return new WaitUntil(() =>
        {
            return asyncLoad.isDone;
        });
        fadeLoading.HideLoading();
        if (_callback != null)
        {
            _callback.Invoke();
        }
    }
    #endregion

    public void ShowLoadingChatbox(string text)
    {
        // Activating the chat box also starts the Chatbox idle animations, which run only while
        // the box is active.
        chatBoxLoading.gameObject.SetActive(true);
        chatBoxLoading.txtChatbox.text = text;
        chatBoxLoading.messageBox.SetActive(true);
    }
    public void HideLoadingChatBox()
    {
        chatBoxLoading.gameObject.SetActive(false);
        chatBoxLoading.messageBox.SetActive(false);
    }
}
