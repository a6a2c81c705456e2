/*
 * Shows the leaderboard keyed by value 4. On enable it checks the connection, logs in through
 * PlayFabsControl when no login id exists, then requests the leaderboard. Server broadcasts
 * carrying 4 toggle a loading object. Once both update flags of that leaderboard are set, the rows
 * are filled from PlayFabsControl data.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayFab.ClientModels;
using UniRx;
using ObserverFramework;

public class PanelNetWorth : UIPanelCommon
{
    public GameObject panel;
    public GameObject chatbox;
    public Text chatboxText;


    public TabContents tabcontent;
    public Color32[] userColor;
    public Sprite[] medal;

    private bool isLoaded;


    void Start()
    {
        Init();
    }

    /// <summary>
    /// The body runs once thanks to isLoaded. OnEnable calls it before Start, so rows are created
    /// and listeners registered a single time.
    /// </summary>
    void Init()
    {
        if (isLoaded) return;
        isLoaded = true;
        tabcontent.content.amount = PlayFabsControl.LEADERBOARD_NUM;
        tabcontent.content.Init();

        for (int i = 0; i < PlayFabsControl.LEADERBOARD_NUM; i++)
        {
            tabcontent.content.list[i].gameObject.SetActive(false);
            // Rows start hidden; LoadLeaderboardByType fills them after the data arrives.
            tabcontent.content.list[i].objLine.SetActive(false);
        }

        this.RegisterListener(EventID.ServerLoading, (sender, param) => ServerLoading((int)param));
        this.RegisterListener(EventID.ServerLoaded, (sender, param) => ServerLoaded((int)param));
        this.RegisterListener(EventID.ServerError, (sender, param) => ServerError((int)param));
    }

    void ShowLeaderboard()
    {
        PlayFabsControl.s_Instance.InitLeaderboardNetWorth();
        NotifyInfo.Instance.character.SetActive(false);
        chatbox.SetActive(false);
        panel.SetActive(true);
    }

    /// <summary>
    /// Hides the shared notify character whenever the panel goes away.
    /// </summary>
    void OnDisable()
    {
        NotifyInfo.Instance.character.SetActive(false);
    }

    void OnEnable()
    {
        Init();
        panel.SetActive(false);
        NotifyInfo.Instance.character.SetActive(true);
        chatboxText.text = "Please wait a moment !";
        chatbox.SetActive(true);
        // Without a connection a prompt stays up and the panel remains hidden. An empty
        // CustomIDLogin triggers Login, with ShowLeaderboard as the success callback.
        NotifyInfo.Instance.CheckInternetConnection((isConnect) => {
            if (isConnect)
            {
                if (PlayFabsControl.s_Instance.CustomIDLogin == string.Empty)
                {
                    chatboxText.text = "Loading data ...";
                    PlayFabsControl.s_Instance.Login(ShowLeaderboard, LoginFail);
                }
                else
                {
                    ShowLeaderboard();
                }
            }
            else
            {
                Debug.Log("No internet.");
                NotifyInfo.Instance.character.SetActive(true);
                chatboxText.text = "Please enable your internet connection !";
                chatbox.SetActive(true);
            }
        });
    }
    void LoginFail()
    {
        chatboxText.text = "Cannot connect to server, please try again later.";
    }
    /// <summary>
    /// Broadcasts whose value is not 4 belong to other leaderboards and are ignored.
    /// </summary>
    void ServerError(int type)
    {
        if (type != 4)
            return;
        tabcontent.loading.SetActive(false);
        tabcontent.content.gameObject.SetActive(false);

    }
    void ServerLoading(int type)
    {
        if (type != 4)
            return;
        tabcontent.loading.SetActive(true);
        tabcontent.content.gameObject.SetActive(false);
    }
    void ServerLoaded(int type)
    {
        // Also ignored while the panel is inactive in the hierarchy or before a login id exists.
        if (type != 4 || gameObject.activeInHierarchy == false)
            return;
        if (string.IsNullOrEmpty(PlayFabsControl.s_Instance.CustomIDLogin))
            return;
        Debug.Log("LeaderBoard Server Loading : " + type);
        // Rows are filled only after both update flags are set, through a UniRx micro-coroutine.
        if (PlayFabsControl.s_Instance.leaderboard[type].isUpdated[0] &&
            PlayFabsControl.s_Instance.leaderboard[type].isUpdated[1])
        {
            tabcontent.loading.SetActive(false);
            tabcontent.content.gameObject.SetActive(true);
            MainThreadDispatcher.StartUpdateMicroCoroutine(LeaderBoard.s_Instance.LoadLeaderboardByType(tabcontent.content.list, PlayFabsControl.s_Instance.leaderboard[type], userColor, medal));
        }
    }

    public void ButtonDone()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        gameObject.SetActive(false);
        NotifyInfo.Instance.character.SetActive(false);
    }
}
