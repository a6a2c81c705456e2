/*
 * Drives the leaderboard panel. ShowPanel checks the game-service login and the internet
 * connection, logs into PlayFab if needed, then calls PlayFabsControl.InitLeaderboard and opens
 * the Weekly tab. Progress arrives as ServerLoading, ServerLoaded and ServerError events that
 * carry a tab index, and each one toggles that tab's loading indicator and content. When both
 * isUpdated flags of a leaderboard are true, LoadLeaderboardByType fills that tab's prebuilt rows
 * with ranks, names, scores, avatars, car colours and medals.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ObserverFramework;
using System.Linq;
using UniRx;

public class LeaderBoard : UIPanelCommon
{
    /// <summary>
    /// Singleton set in Awake; a later LeaderBoard destroys its own GameObject.
    /// </summary>
    public static LeaderBoard s_Instance;
    public GameObject panel;
    public GameObject frame;
    public GameObject Content;
    /// <summary>
    /// One entry per tab, indexed by the tab ids carried in server events and by SwitchTab.
    /// </summary>
    public TabContents[] tabContent;
    /// <summary>
    /// Row background colours: index 0 for other players, index 1 for the logged-in player's row.
    /// </summary>
    public Color32[] userColor;

    /// <summary>
    /// Medal sprites indexed by zero-based rank; a rank at or above the array length gets no medal.
    /// </summary>
    public Sprite[] medal;
    public Text txtWarning;
    public GameObject btnLogin;
    public GameObject chatbox;
    public Text chatboxText;

    public Sprite[] lstSpriteLeaderboard;
    public Image icShowLeaderboard;

    public GameObject objBtnDoneOnLoading;

    private void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
            if (transform.parent == null)
            {
                DontDestroyOnLoad(gameObject);
            }
        }
        else if (s_Instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        Init();
        // Each event param is a boxed int naming the tab index, cast back before dispatch.
        this.RegisterListener(EventID.ServerLoading, (sender, param) => ServerLoading((int)param));
        this.RegisterListener(EventID.ServerLoaded, (sender, param) => ServerLoaded((int)param));
        this.RegisterListener(EventID.ServerError, (sender, param) => ServerError((int)param));
    }

    void ServerError(int type)
    {
        // Events for tabs without a TabContents entry, or that arrive while the panel is hidden,
        // are ignored.
        if (type >= tabContent.Length || !panel.activeSelf)
            return;

        tabContent[type].loading.SetActive(false);
        tabContent[type].content.gameObject.SetActive(false);
    }

    void ServerLoading(int type)
    {
        if (type >= tabContent.Length || !panel.activeSelf)
            return;

        tabContent[type].loading.SetActive(true);
        tabContent[type].content.gameObject.SetActive(false);
    }

    void ServerLoaded(int type)
    {
        // Also ignored until a PlayFab login id exists, since rows are matched against that id
        // when filled.
        if (type >= tabContent.Length || !panel.activeSelf || string.IsNullOrEmpty(PlayFabsControl.s_Instance.CustomIDLogin))
            return;

        var lbType = PlayFabsControl.s_Instance.leaderboard[type];
        // Rows are built only once both update flags of this leaderboard are set, so the
        // ServerLoaded that completes the pair triggers the fill.
        if (lbType.isUpdated[0] && lbType.isUpdated[1])
        {
            Debug.Log("LeaderBoard loaded data : " + type);
            tabContent[type].loading.SetActive(false);
            tabContent[type].content.gameObject.SetActive(true);
            // Runs the fill on UniRx's micro-coroutine scheduler; the coroutine does all its work
            // before its single yield.
            MainThreadDispatcher.StartUpdateMicroCoroutine(LoadLeaderboardByType(tabContent[type].content.list, lbType, userColor, medal));
        }
    }

    /// <summary>
    /// Reached directly when a PlayFab session exists, or as the success callback of
    /// PlayFabsControl.Login. Replaces the waiting chatbox and character with the tab frame, opened
    /// on Weekly.
    /// </summary>
    void ShowLeaderboard()
    {
        PlayFabsControl.s_Instance.InitLeaderboard();
        frame.SetActive(true);
        SwitchTab((int)TabType.Weekly);

        NotifyInfo.Instance.character.SetActive(false);
        chatbox.SetActive(false);
    }

    /// <summary>
    /// Opens the panel with only the wait message visible; the frame stays hidden until
    /// ShowLeaderboard runs.
    /// </summary>
    public void ShowPanel()
    {
        LoadButtonLeaderboard();
        panel.SetActive(true);
        frame.SetActive(false);

        NotifyInfo.Instance.character.SetActive(true);
        chatboxText.text = "Please wait a moment !";
        chatbox.SetActive(true);
        // With CustomName 0 and no game-service login, it starts that login and returns without
        // checking the internet; nothing here retries afterwards.
        if (Profile.Instance.CustomName == 0
            && !Plugin.GameServiceController.instance.isLogin)
        {
            Plugin.GameServiceController.instance.Login();
            chatboxText.text = "Please login to Google Play!";
            chatbox.SetActive(true);
            return;
        }
        else
        {
            NotifyInfo.Instance.CheckInternetConnection((isConnect) =>
            {
                if (isConnect)
                {
                    // An empty CustomIDLogin means no PlayFab session yet: login success continues
                    // to ShowLeaderboard, and failure shows LoginFail's message.
                    if (PlayFabsControl.s_Instance.CustomIDLogin == string.Empty)
                    {
                        Debug.Log("Need login to playfab");
                        chatboxText.text = "Connecting to server...";
                        PlayFabsControl.s_Instance.Login(ShowLeaderboard, LoginFail);
                    }
                    else
                        ShowLeaderboard();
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
    }

    void LoginFail()
    {
        chatboxText.text = "Cannot connect to server, please try again later.";
    }

    /// <summary>
    /// Sets each tab's list to LEADERBOARD_NUM rows and calls its Init before the rows are used. It
    /// then hides every row and its separator line until data arrives.
    /// </summary>
    void Init()
    {
        for (int i = 0; i < tabContent.Length; i++)
        {
            tabContent[i].content.amount = PlayFabsControl.LEADERBOARD_NUM;
            tabContent[i].content.Init();
        }

        for (int typ = 0; typ < tabContent.Length; typ++)
        {
            var lstUsers = tabContent[typ].content.list;
            for (int i = 0; i < PlayFabsControl.LEADERBOARD_NUM; i++)
            {
                lstUsers[i].gameObject.SetActive(false);
                lstUsers[i].objLine.SetActive(false);
            }
        }

        chatbox.SetActive(false);
        frame.SetActive(false);
    }

    /// <summary>
    /// Builds a LEADERBOARD_NUM-row view. If the player has a top-list position (leaderboardID
    /// &gt;= 0), the first LEADERBOARD_NUM world entries are shown. Otherwise the first half comes
    /// from the world list and the second half from the around-user list, with a separator below
    /// the world part. For example, if LEADERBOARD_NUM were 10, rows 0-4 would be world ranks and
    /// rows 5-9 the entries around the player.
    /// </summary>
    public IEnumerator LoadLeaderboardByType(List<ItemLeaderBoard> list, PlayFabLeaderboard ld, Color32[] userColor, Sprite[] medal)
    {
        var lbWorld = ld.leaderboard;
        var lbAroundUser = ld.leaderboardAroundUser;

        List<PlayFabUserData> leaderboard = new List<PlayFabUserData>();
        int currentPlayerIsInLeaderboardTopAt = ld.currentPlayer.leaderboardID;
        int linePosition = 0;

        if (currentPlayerIsInLeaderboardTopAt >= 0)
        {
            for (int i = 0; i < PlayFabsControl.LEADERBOARD_NUM; i++)
            {
                leaderboard.Add(lbWorld[i]);
            }
        }
        else
        {
            for (int j = 0; j < PlayFabsControl.LEADERBOARD_NUM / 2; j++)
            {
                leaderboard.Add(lbWorld[j]);
            }

            // The separator sits under the last filled world row: with 3 real entries and a half
            // of 5, linePosition is 3 and the line shows on row 2.
            linePosition = Mathf.Min(ld.realAmountLeaderboard, PlayFabsControl.LEADERBOARD_NUM / 2);

            for (int j = 0; j < PlayFabsControl.LEADERBOARD_NUM / 2; j++)
            {
                leaderboard.Add(lbAroundUser[j]);
            }
        }

        for (int j = 0; j < PlayFabsControl.LEADERBOARD_NUM; j++)
        {
            // Entries with a non-positive score count as empty slots and stay hidden.
            list[j].gameObject.SetActive(leaderboard[j].Score > 0);
            if (leaderboard[j].Score <= 0) continue;

            list[j].objLine.SetActive(false);
            list[j].txtName.text = leaderboard[j].Name;
            list[j].txtScore.text = leaderboard[j].Score.ToString();
            // ID is a zero-based rank, shown one-based here and also used as the medal index.
            list[j].txtRankIndex.text = ((leaderboard[j].ID + 1).ToString());
            list[j].imgIconUser.texture = PlayFabsControl.s_Instance.avatarDefault;
            list[j].Bg.color = userColor[0];

            CarColorEnum carUI = CarColorEnum.Green;

            // The logged-in player's row uses the local name, avatar, current car colour and
            // highlight colour. Cached world players get their avatar and car, and anyone else
            // keeps the default avatar and a Green car.
            if (leaderboard[j].PlayfabID == PlayFabsControl.s_Instance.CustomIDLogin)
            {
                if (PlayFabsControl.s_Instance.currentPlayer.Avatar != null)
                    list[j].imgIconUser.texture = PlayFabsControl.s_Instance.currentPlayer.Avatar;
                list[j].txtName.text = PlayFabsControl.s_Instance.currentPlayer.Name;
                carUI = BattleManager.Instance.CurrentCarColor;
                list[j].Bg.color = userColor[1];
            }
            else if (PlayFabsControl.s_Instance.worldPlayers.ContainsKey(leaderboard[j].PlayfabID))
            {
                if (PlayFabsControl.s_Instance.worldPlayers[leaderboard[j].PlayfabID].Avatar != null)
                    list[j].imgIconUser.texture = PlayFabsControl.s_Instance.worldPlayers[leaderboard[j].PlayfabID].Avatar;

                carUI = (CarColorEnum)PlayFabsControl.s_Instance.worldPlayers[leaderboard[j].PlayfabID].currentCar;
            }

            list[j].carOnUI.ShowCar(carUI);

            if (leaderboard[j].ID < medal.Length)
            {
                list[j].imgIconMedal.gameObject.SetActive(true);
                list[j].imgIconMedal.sprite = medal[leaderboard[j].ID];
            }
            else
            {
                list[j].imgIconMedal.gameObject.SetActive(false);
            }
        }

        // linePosition stays 0 when the full top list was used, so no separator is shown then.
        if (linePosition > 0)
        {
            list[linePosition - 1].objLine.SetActive(true);
        }

        yield return null;
    }

    /// <summary>
    /// Values follow declaration order: AllTime 0, Weekly 1, Daily 2, Limit 3.
    /// </summary>
    private enum TabType
    {
        AllTime,
        Weekly,
        Daily,
        Limit
    }

    // OnClickButton

    public void ButtonLogin()
    {
        Plugin.GameServiceController.instance.Login();
    }

    private void LoadButtonLeaderboard()
    {
        // Always shows the first sprite of lstSpriteLeaderboard.
        icShowLeaderboard.sprite = lstSpriteLeaderboard[0];
    }

    public void ButtonShowLeaderboard()
    {
        Plugin.GameServiceController.instance.ShowLeaderboard();
    }

    public void ButtonDone()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        panel.SetActive(false);
        NotifyInfo.Instance.character.SetActive(false);
    }

    public UITabButton[] tabButton;
    public Color32[] tabCollor;
    public Transform[] tabPosition;
    /// <summary>
    /// Starts at -1 so the first SwitchTab counts as a change and plays the click.
    /// </summary>
    private int m_Currenttab = -1;
    /// <summary>
    /// Resets every button to tabCollor[0] and hides every tab, then presses the chosen button with
    /// tabCollor[1] and shows its content. tabContent needs at least as many entries as tabButton.
    /// </summary>
    public void SwitchTab(int id)
    {
        if (m_Currenttab != id)
        {
            SoundManager.Instance.PlayOnShoot(SoundType.Click);
        }
        m_Currenttab = id;
        for (int i = 0; i < tabButton.Length; i++)
        {
            tabContent[i].gameObject.SetActive(false);
            tabButton[i].Press(tabCollor[0]);

        }
        tabButton[id].Press(tabCollor[1]);
        tabContent[id].gameObject.SetActive(true);
        m_Currenttab = id;
    }


}
