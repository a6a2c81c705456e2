/*
 * Drives the event panel with two tabs: tab 0 is a server leaderboard and tab 1 lists eight
 * missions plus the gift boxes earned from their levels. On enable it checks the connection, logs
 * in through PlayFabsControl if there is no login id, then reacts to ServerLoading, ServerLoaded
 * and ServerError broadcasts that carry the value 3. Mission reward states live in
 * EventController.s_MissionList: a gotReward entry of 1 makes a gift box appear, and opening it
 * sets 2, saves, plays an effect and grants the prize. Once the event has ended and the player's
 * leaderboard index is known, that ranking tier's bundles are shown and granted at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlayFab.ClientModels;
using UniRx;
using DG.Tweening;
using ObserverFramework;

/// <summary>
/// The values double as indexes into lstImageIcon and lstColorGift, so both arrays need one entry
/// per value.
/// </summary>
public enum TypeRewardRaking : int
{
    Coin = 0,
    Gem,
    Gift,
    Car,
}

public class PanelEvent : UIPanelCommon
{
    public GameObject congratzBox;
    public Text congratzName;
    public GameObject buttonContactUs;
    public GameObject startNotify;

    public GameObject panel;
    public GameObject chatbox;
    public Text chatboxText;

    public System.Action initAction;


    public Texture2D[] missionIcon;

    public Sprite[] medal;
    public TabContents[] tabContent;
    public Color32[] userColor;
    public UITabButton[] tabButton;
    public Color32[] tabCollor;

    /// <summary>
    /// Number of mission rows; the gift list gets five slots per row, 40 in all.
    /// </summary>
    public const int CARD_AMOUNT = 8;

    public UIListManager giftList;

    public EffectPaper effectPager;

    public CarModelGroup carModelGroup;

    private bool isLoaded;

    #region Render reward mission
    [Header("Reward Mission")]
    public ItemRewardEvent itemRewardEvent;
    public Sprite[] lstImageIcon;
    public Color[] lstColorGift;
    public Sprite mySpriteGiftMask;

    public GameObject panelReward;
    public GroupItem groupItem;
    #endregion

    [Header("Mission receive")]
    public int mission1_Coin = 1000;
    public int mission3_Gem = 10;
    public int mission5_Gem = 30;

    /// <summary>
    /// Duration in seconds of both DOScale tweens on panelReward.
    /// </summary>
    float m_EffectPanel = 0.2f;
    public GameObject panelNotice;
    /// <summary>
    /// Rebuilds the mission tab. Rows for missions that are available or fully rewarded are filled
    /// and the rest hidden. Each level whose gotReward is 1 takes the next gift slot, with the
    /// level as id and the mission type as type.
    /// </summary>
    public void CheckMission()
    {
        tabContent[1].content.amount = CARD_AMOUNT;
        tabContent[1].content.Init();

        giftList.amount = CARD_AMOUNT * 5;
        giftList.Init();

        int indexGiftList = 0;

        for (int i = 0; i < CARD_AMOUNT; i++)
        {
            tabContent[1].content.list[i].imgIconUser.texture = missionIcon[i];
            MissionInfo missionInfo = EventController.s_MissionList[i];
            // A null entry, or a mission that is neither available nor done, hides its row.
            if (missionInfo != null && (missionInfo.isAvailable || IsMissionDone(missionInfo)))
            {
                int level = EventController.s_MissionList[i].currentLevel;
                tabContent[1].content.list[i].txtName.text = missionInfo.description;
                tabContent[1].content.list[i].SetLevel(level);
                // Once every level is cleared, level equals amount.Length, so the row shows full
                // and "COMPLETED" instead of indexing past the array.
                if (level < missionInfo.amount.Length)
                {
                    // Example: 3 of a 10 target fills 0.3 and shows "3/10".
                    tabContent[1].content.list[i].progressBar.fillAmount = (float)missionInfo.currentAmount / (float)missionInfo.amount[level];

                    tabContent[1].content.list[i].txtScore.text = string.Format("{0:D}/{1:D}", missionInfo.currentAmount, missionInfo.amount[level]);
                }
                else
                {
                    tabContent[1].content.list[i].progressBar.fillAmount = 1;
                    tabContent[1].content.list[i].txtScore.text = "COMPLETED";
                }
                tabContent[1].content.list[i].doneMark.gameObject.SetActive(level >= missionInfo.amount.Length);

                for (int j = 0; j < missionInfo.amount.Length; j++)
                {
                    if (missionInfo.gotReward[j] == 1)
                    {
                        giftList.list[indexGiftList].id = j;
                        giftList.list[indexGiftList].type = (int)missionInfo.type;
                        indexGiftList++;
                    }
                }
            }
            else
            {
                tabContent[1].content.list[i].gameObject.SetActive(false);
            }
        }
        SetStarStatus();
        // The mission tab's loading object stays visible only while at least one gift is waiting.
        tabContent[1].loading.SetActive(indexGiftList > 0);

        // A slot is shown only when its id is zero or more; slots filled above always qualify
        // because their id is a level index.
        for (int i = 0; i < giftList.amount; i++)
            giftList.list[i].gameObject.SetActive(giftList.list[i].id >= 0);
    }

    public void SetStarStatus()
    {
        // The star shows while either flag equals 1.
        if (PlayFabsControl.s_Instance.eventXmas == 1 || EventController.s_Instance.rewardXmas2017 == 1)
            startNotify.SetActive(true);
        else
            startNotify.SetActive(false);
    }

    /// <summary>
    /// True only when every reward level is at 2 (opened); an empty gotReward array also counts as
    /// done.
    /// </summary>
    bool IsMissionDone(MissionInfo mission)
    {
        for (int i = 0; i < mission.gotReward.Length; i++)
            if (mission.gotReward[i] < 2)
                return false;
        return true;
    }
    public void HideHelp()
    {
        congratzBox.SetActive(false);
    }

    void Start()
    {
        Init();
    }

    /// <summary>
    /// Guarded by isLoaded because both OnEnable and Start call it; OnEnable runs first, so the
    /// body executes once per component.
    /// </summary>
    void Init()
    {
        if (isLoaded) return;
        isLoaded = true;
        congratzName.text = PlayFabsControl.s_Instance.eventWinnerUser.Name;
        // The contact button appears only when the winner's PlayfabID equals the current login id.
        buttonContactUs.SetActive(PlayFabsControl.s_Instance.eventWinnerUser.PlayfabID == PlayFabsControl.s_Instance.CustomIDLogin);
        congratzBox.SetActive(PlayFabsControl.s_Instance.eventWinnerUser.PlayfabID != string.Empty);

        // Leaderboard rows are created hidden; LoadLeaderboardByType fills them once data arrives.
        tabContent[0].content.amount = PlayFabsControl.LEADERBOARD_NUM;
        tabContent[0].content.Init();

        for (int i = 0; i < PlayFabsControl.LEADERBOARD_NUM; i++)
        {
            tabContent[0].content.list[i].gameObject.SetActive(false);
            tabContent[0].content.list[i].objLine.SetActive(false);
        }

        SwitchTab(0);

        // Reward tiers are cloned here only once, since the body of Init runs a single time.
        InitRewardUI();
    }

    /// <summary>
    /// Hides the mission tab's loading object once no gift slot is still active.
    /// </summary>
    void CheckItemList()
    {
        for (int i = 0; i < giftList.amount; i++)
            if (giftList.list[i].gameObject.activeSelf)
                return;
        tabContent[1].loading.SetActive(false);
    }

    /// <summary>
    /// Fades the box at three alpha per second, so a fully opaque box takes about a third of a
    /// second. It then restarts the paper effect at the box position by toggling it off and on.
    /// </summary>
    IEnumerator EffectOpenGift(ItemLeaderBoard item)
    {
        while (item.canvasGroup.alpha > 0)
        {
            item.canvasGroup.alpha -= Time.deltaTime * 3;
            yield return new WaitForEndOfFrame();
        }
        effectPager.gameObject.SetActive(false);
        effectPager.transform.position = item.transform.position;
        effectPager.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        // Integer Random.Range excludes its upper bound, hence the + 1 so cardMax and indexMax can
        // be drawn. The gift's type indexes s_MissionList and its id picks the cardRewards entry.
        int groupCardIndex = Random.Range((int)EventController.s_MissionList[item.type].cardRewards[item.id].cardMin, (int)EventController.s_MissionList[item.type].cardRewards[item.id].cardMax + 1);
        int indexCard = Random.Range(EventController.s_MissionList[item.type].cardRewards[item.id].indexMin, EventController.s_MissionList[item.type].cardRewards[item.id].indexMax + 1);
        MissionGiftCar giftcar;
        // Every level also gives one card. Levels 1 and 3 add a car drawn from giftCarRandomList
        // entries 0–3 and 4–7. Ids above 4 grant nothing, but the box still disappears.
        switch (item.id)
        {
            case 0:
                EventController.s_Instance.GiftCoin(mission1_Coin);
                EventController.s_Instance.GiftCard(groupCardIndex, indexCard);
                break;
            case 1:
                giftcar = EventController.s_Instance.giftCarRandomList[Random.Range(0, 4)];
                EventController.s_Instance.GiftCar(giftcar.colorMin, giftcar.colorMax);
                EventController.s_Instance.GiftCard(groupCardIndex, indexCard);
                break;
            case 2:
                EventController.s_Instance.GiftGem(mission3_Gem);
                EventController.s_Instance.GiftCard(groupCardIndex, indexCard);
                break;
            case 3:
                giftcar = EventController.s_Instance.giftCarRandomList[Random.Range(4, 8)];
                EventController.s_Instance.GiftCar(giftcar.colorMin, giftcar.colorMax);
                EventController.s_Instance.GiftCard(groupCardIndex, indexCard);
                break;
            case 4:
                EventController.s_Instance.GiftGem(mission5_Gem);
                EventController.s_Instance.GiftCard(groupCardIndex, indexCard);
                break;
        }
        item.gameObject.SetActive(false);
        CheckItemList();
    }

    /// <summary>
    /// Only a gift in state 1 opens. It is marked 2 and saved before the effect starts, so a second
    /// tap during the animation returns early.
    /// </summary>
    public void OpenGift(ItemLeaderBoard item)
    {
        int type = item.type;
        int id = item.id;
        if (EventController.s_MissionList[type].gotReward[id] != 1)
            return;
        Debug.Log("Open Gift " + item.id);
        EventController.s_MissionList[type].gotReward[id] = 2;
        EventController.s_Instance.SaveDataLocal();
        StartCoroutine(EffectOpenGift(item));
    }


    /// <summary>
    /// Runs after a successful login or when already logged in; swaps the waiting chat box for the
    /// panel.
    /// </summary>
    void ShowLeaderboard()
    {
        PlayFabsControl.s_Instance.InitLeaderboardEvent();
        NotifyInfo.Instance.character.SetActive(false);
        chatbox.SetActive(false);
        panel.SetActive(true);
    }
    /// <summary>
    /// Init runs first so leaderboard rows exist before ServerLoaded arrives. The listeners are
    /// registered on every enable.
    /// </summary>
    void OnEnable()
    {
        Init();
        this.RegisterListener(EventID.ServerLoading, (sender, param) => ServerLoading((int)param));
        this.RegisterListener(EventID.ServerLoaded, (sender, param) => ServerLoaded((int)param));
        this.RegisterListener(EventID.ServerError, (sender, param) => ServerError((int)param));

        panel.SetActive(false);
        NotifyInfo.Instance.character.SetActive(true);
        chatboxText.text = "Please wait a moment !";
        chatbox.SetActive(true);
        // Without a connection the chat box keeps a prompt and the panel stays hidden. An empty
        // CustomIDLogin means no login yet, so Login runs with ShowLeaderboard as the success
        // callback.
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
    /// Only broadcasts with value 3 concern this panel. With eventXmas at 0 the notice replaces the
    /// list.
    /// </summary>
    void ServerError(int type)
    {
        if (type != 3)
            return;
        tabContent[0].loading.SetActive(false);
        tabContent[0].content.gameObject.SetActive(false);
        if (PlayFabsControl.s_Instance.eventXmas == 0)
            panelNotice.SetActive(true);
        else
            panelNotice.SetActive(false);

    }
    void ServerLoading(int type)
    {
        if (type != 3)
            return;
        tabContent[0].loading.SetActive(true);
        tabContent[0].content.gameObject.SetActive(false);
        panelNotice.SetActive(false);
    }
    void ServerLoaded(int type)
    {
        // Also skipped while the panel is not active in the hierarchy, or before a login id
        // exists.
        if (type != 3 || gameObject.activeInHierarchy == false)
            return;
        if (string.IsNullOrEmpty(PlayFabsControl.s_Instance.CustomIDLogin))
            return;
        Debug.Log("LeaderBoard Server Loading : " + type);
        // Rows are filled only after both update flags of leaderboard 3 are set; the fill runs as
        // a UniRx micro-coroutine.
        if (PlayFabsControl.s_Instance.leaderboard[type].isUpdated[0] &&
            PlayFabsControl.s_Instance.leaderboard[type].isUpdated[1])
        {
            tabContent[0].loading.SetActive(false);
            if (PlayFabsControl.s_Instance.eventXmas != 0)
            {
                tabContent[0].content.gameObject.SetActive(true);
            }
            MainThreadDispatcher.StartUpdateMicroCoroutine(LeaderBoard.s_Instance.LoadLeaderboardByType(tabContent[0].content.list, PlayFabsControl.s_Instance.leaderboard[type], userColor, medal));
        }
        if(PlayFabsControl.s_Instance.eventXmas != 0)
        {
            panelNotice.SetActive(false);
        }
        else
        {
            panelNotice.SetActive(true);
        }
        Debug.Log("PlayFabsControl.s_Instance.indexEventLeaderboard=" + PlayFabsControl.s_Instance.indexEventLeaderboard + " PlayFabsControl.s_Instance.eventXmas=" + PlayFabsControl.s_Instance.eventXmas + " EventController.s_Instance.rewardXmas2017=" + EventController.s_Instance.rewardXmas2017);
        // End-of-event payout needs a known index (−1 means none), eventXmas at 0 and
        // rewardXmas2017 at 1. Afterwards SetXmasReward2017 is called with 2 and the star is
        // re-evaluated.
        if (PlayFabsControl.s_Instance.indexEventLeaderboard != -1 && PlayFabsControl.s_Instance.eventXmas == 0 && EventController.s_Instance.rewardXmas2017 == 1)
        {
            Debug.Log("Reward End Mission =" + PlayFabsControl.s_Instance.indexEventLeaderboard);
            ShowEndSummerEvent(PlayFabsControl.s_Instance.indexEventLeaderboard);
            PlayFabsControl.s_Instance.SetXmasReward2017(2);
            SetStarStatus();
        }
    }

    public void ButtonDone()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        gameObject.SetActive(false);
        NotifyInfo.Instance.character.SetActive(false);
    }

    public void ButtonDoneRewardSuccess()
    {
        panelReward.transform.localScale = Vector3.one;
        // Shrinks to zero over m_EffectPanel seconds and deactivates when the tween completes.
        panelReward.transform.DOScale(0, m_EffectPanel).OnComplete(() => { panelReward.SetActive(false); });
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
    }

    private int m_Currenttab = -1;
    /// <summary>
    /// Plays a click only on an actual tab change. All tabs are hidden and their buttons pressed
    /// with tabCollor[0] before the chosen one gets tabCollor[1], so tabContent needs at least as
    /// many entries as tabButton.
    /// </summary>
    public void SwitchTab(int id)
    {
        if (m_Currenttab != id)
            SoundManager.Instance.PlayOnShoot(SoundType.Click);
        m_Currenttab = id;
        for (int i = 0; i < tabButton.Length; i++)
        {
            tabContent[i].gameObject.SetActive(false);
            tabButton[i].Press(tabCollor[0]);
        }
        tabButton[id].Press(tabCollor[1]);
        tabContent[id].gameObject.SetActive(true);
        m_Currenttab = id;
        // Whatever tab is chosen, the leaderboard list and the notice follow eventXmas: the list
        // shows when it is nonzero, the notice when it is zero.
        if (PlayFabsControl.s_Instance.eventXmas != 0)
        {
            tabContent[0].content.gameObject.SetActive(true);
            panelNotice.SetActive(false);
        }
        else
        {
            tabContent[0].content.gameObject.SetActive(false);
            panelNotice.SetActive(true);
        }
    }

    #region Render reward mission and summer good 
    /// <summary>
    /// Sets each tier's index and each item's icon and colour by reward type, adding the gift mask
    /// for Gift and Car. It then clones the hidden itemRewardEvent template once per tier.
    /// </summary>
    void InitRewardUI()
    {
        itemRewardEvent.gameObject.SetActive(false);
        for (int i = 0; i < EventController.s_Instance.lstRewardRaking.Length; i++)
        {
            RewardRaking myRewardRaking = EventController.s_Instance.lstRewardRaking[i];
            myRewardRaking.index = i;
            for (int j = 0; j < myRewardRaking.lstRewardRakingItem.Length; j++)
            {
                RewardRakingItem myRewardRakingItem = myRewardRaking.lstRewardRakingItem[j];
                myRewardRakingItem.imgIcon = lstImageIcon[(int)myRewardRakingItem.typeReward];
                myRewardRakingItem.colorgift = lstColorGift[(int)myRewardRakingItem.typeReward];
                if (myRewardRakingItem.typeReward != TypeRewardRaking.Coin && myRewardRakingItem.typeReward != TypeRewardRaking.Gem)
                {
                    myRewardRakingItem.imgIconMask = mySpriteGiftMask;
                }
            }
            ItemRewardEvent itemReward = Instantiate(itemRewardEvent, itemRewardEvent.transform.parent);
            itemReward.transform.localScale = Vector3.one;
            itemReward.Init(myRewardRaking);
            itemReward.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Maps a leaderboard index to a tier: 0–2 stay as they are, 3–9 become 3, 10–99 become 4,
    /// 100–499 become 5, and 500 and up become 6. For example, 42 gives tier 4. A negative index
    /// matches no tier, so no items are added.
    /// </summary>
    public void ShowEndSummerEvent(int indexLeaderboard)
    {
        SoundManager.Instance.PlayOnShoot(SoundType.BuySuccess);
        if (indexLeaderboard >= 3 && indexLeaderboard <= 9)
        {
            indexLeaderboard = 3;
        }
        else if (indexLeaderboard >= 10 && indexLeaderboard <= 99)
        {
            indexLeaderboard = 4;
        }
        else if (indexLeaderboard >= 100 && indexLeaderboard <= 499)
        {
            indexLeaderboard = 5;
        }
        else if (indexLeaderboard >= 500)
        {
            indexLeaderboard = 6;
        }
        groupItem.gameObject.SetActive(false);
        for (int i = 0; i < EventController.s_Instance.lstRewardRaking.Length; i++)
        {
            if (indexLeaderboard == i)
            {
                RewardRaking myRewardRaking = EventController.s_Instance.lstRewardRaking[i];
                for (int j = 0; j < myRewardRaking.lstRewardRakingItem.Length; j++)
                {
                    RewardRakingItem myRewardRakingItem = myRewardRaking.lstRewardRakingItem[j];
                    // One GroupItem per reward item; its rewardItem slots past the bundle count
                    // are hidden.
                    GroupItem groupItems = Instantiate(groupItem, groupItem.transform.parent);
                    for (int k = 0; k < groupItems.rewardItem.Length; k++)
                    {
                        RewardGiftItem group = groupItems.rewardItem[k];
                        if (k >= myRewardRakingItem.lstBundleGift.Count)
                        {
                            group.gameObject.SetActive(false);
                        }
                        else
                        {
                            group.gameObject.SetActive(true);
                            BundleGift bundlegift = myRewardRakingItem.lstBundleGift[k];
                            // Exp bundles show no number.
                            if (bundlegift.typeBundle != TypeBundlePack.Exp)
                            {
                                group.txtValue.text = bundlegift.valueReward.ToString();
                            }
                            else
                            {
                                group.txtValue.text = string.Empty;
                            }
                            group.imgIcon.sprite = bundlegift.myIconNum;
                            group.imgMask.gameObject.SetActive(false);
                            group.imgCarLeft.gameObject.SetActive(false);
                            group.imgCarRight.gameObject.SetActive(false);

                            // Displaying a bundle also grants it, so every call of
                            // ShowEndSummerEvent pays out the tier.
                            RewardItemEndMission(bundlegift);
                        }
                    }
                    groupItems.transform.localScale = Vector3.one;
                    groupItems.gameObject.SetActive(true);
                }
                break;
            }
        }
        panelReward.transform.localScale = Vector3.zero;
        // Grows from zero to full size; SetActive(true) runs only when the tween completes.
        panelReward.transform.DOScale(1, m_EffectPanel).OnComplete(() => { panelReward.SetActive(true); });
    }

    /// <summary>
    /// Inspector menu entry that runs the tier 0 payout, granting its rewards.
    /// </summary>
    [ContextMenu("TestEndEvent")]
    public void TestEndEvent()
    {
        int indexLeaderboard = 0;
        Debug.Log(indexLeaderboard);
        ShowEndSummerEvent(indexLeaderboard);
    }

    /// <summary>
    /// Grants one bundle by its type and logs it to analytics; types without a case grant nothing
    /// but are still logged.
    /// </summary>
    private void RewardItemEndMission(BundleGift bundlegift)
    {
        string myChest = string.Empty;
        switch (bundlegift.typeBundle)
        {
            case TypeBundlePack.Coin:
                BattleManager.Instance.playerInfo.AddCoin(bundlegift.valueReward, true, false);
                break;
            case TypeBundlePack.Gem:
                BattleManager.Instance.playerInfo.AddGem(bundlegift.valueReward);
                break;
            case TypeBundlePack.BooterShield:
            case TypeBundlePack.BooterSuperWeapon:
            case TypeBundlePack.BooterMultiphyPoint:
            case TypeBundlePack.BooterRecoverFullHP:
            case TypeBundlePack.BooterX2Stats:
            case TypeBundlePack.BooterX2Drones:
                DataManager.s_Instance.AddBundlePack(bundlegift.typeBundle, bundlegift.valueReward);
                break;
            case TypeBundlePack.Card:
                {
                    Debug.Log("Card");
                    for (int i = 0; i < bundlegift.valueReward; i++)
                    {
                        // Each card is drawn from groups 0–3 and indexes 0–7, since integer
                        // Random.Range excludes its upper bound.
                        int groupCardIndex = Random.Range(0, 4);
                        int indexCard = Random.Range(0, 8);
                        EventController.s_Instance.GiftCard(groupCardIndex, indexCard);
                    }
                }
                break;
            case TypeBundlePack.Exp:
                {
                    // Adds to the stored experience, then writes the total to both the player info
                    // and the profile.
                    int totalExp = bundlegift.valueReward + Profile.Instance.Experience;
                    BattleManager.Instance.playerInfo.experience = totalExp;
                    Profile.Instance.SaveExperience(totalExp);
                }
                break;
            case TypeBundlePack.GiftNewCar:
                {
                    int id = 8; // id xe 
                    CarModel.carUpgradeInfoJson.upgradeInfo[id].unlock = 1;
                    Profile.Instance.SaveCarUpgradeInfo();
                }
                break;
            case TypeBundlePack.GiftPaintCar:// random paint car
                {
                    for (int i = 0; i < bundlegift.valueReward; i++)
                    {
                        // Draws ids 701 to 711. Repeated draws can hit the same colour, so fewer
                        // than valueReward colours may unlock.
                        int idPaintCar = UnityEngine.Random.Range(701, 712);
                        CarModel.s_CarColorUnlock[idPaintCar] = true;
                    }
                    Profile.Instance.SaveUnlockColor();
                }
                break;
            case TypeBundlePack.Lotto:
                // Also refreshes the lotto count shown in the main menu.
                PanelLotto.AddFreeTicket(bundlegift.valueReward);
                MainMenu.Instance.ShowLottoCount();
                break;
            case TypeBundlePack.LuckyWheel:
                MysteryData.SaveCountMystery(MysteryData.GetCountMystery() + bundlegift.valueReward);
                break;
        }
        GoogleAnalyticsControl.instance.LogEvent(TypeAnalyticsEvent.RewardGiftEndMission, bundlegift.typeBundle.ToString(), string.Empty, 0);
    }
    #endregion
}
