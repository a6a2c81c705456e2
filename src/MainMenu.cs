/*
 * Main menu controller and singleton. Start resets time scale, registers for highscore updates,
 * starts the anti-cheat detectors and shows the menu, or the splash screen on the first visit of
 * the run. A coroutine then waits for PlayFab title data and asset bundles before handling
 * Christmas notices. Most buttons play a click and either open a panel here or set a static field
 * read by the next scene (GlobalMap.s_CurrentMap, Upgrade.s_OpenShop, CarShop.s_ShowCar) before
 * loading that scene through NotifyInfo.
 */
using System;
using System.Collections;
using DG.Tweening;
using Firebase.Database;
using ObserverFramework;
using Plugin;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CodeStage.AntiCheat.Detectors;
using UnityEngine.Events;

[Serializable]
public class TopMenuMessage
{
    public int id;
    public string imageUrl = string.Empty;
    public string imageName = string.Empty;
}
[PrefabAttribute("UIMainMenu", false)]
public class MainMenu : MonoBehaviour
{
    public static MainMenu Instance;

    public TopMenuMessage topMessage;
    public PanelEvent panelEvent;
    public PanelNotice panelNotice;
    public GameObject PanelMainMenu;
    public GameObject PanelSetting;
    public GameObject PanelAbout;
    public GameObject Panel_Login;
    public GameObject panelPickup;
    public GameObject Intro;
    public GameObject Tutorial;

    /// <summary>
    /// Set only by the detector callback; once true it stays true.
    /// </summary>
    private bool m_HackingCheat = false;
	private FunctionButtonBack mFunctionBtBack;

	public PackKeyManager panelKey;
    public CarShowMainMenu carShowMainMenu;
    public Animator animatorPanelMenu;
    public GameObject mystery;
    public GameObject daily;

    public GameObject userScore;
    public Text myHighScore;
    public Text myLevel;
    public PanelAchievement panelAchievement;

    public GameObject objStarAchievement;
    public GameObject objStarLucky;
    public GameObject objStarLotto;
    public Text textLuckyCount;
    public Text textLottoCount;
    public Text textAchivementCount;
    public GameObject splashScreen;

    public GameObject carCharacter;
    /// <summary>
    /// Static, so only the first ShowMainMenu of the app run shows the splash; later returns to the
    /// menu show it directly.
    /// </summary>
    public static bool checkSplashScreen = true;
    public GameObject buttonGift;

    public PanelBundlePack panelBundlePack;
    public PanelEventNotice panelEventNotice;
    /// <summary>
    /// Static, so the Christmas popup check runs at most once per app run even when the menu scene
    /// reloads.
    /// </summary>
    public static bool isShowPanelEvent = false;
    public GameObject iconNotice;

    public WorldBossPanel worldBossPanel;
    public WorldBossButton buttonWorldBoss;
    
    public PanelSpecialPack panelSpecialPack;

    /// <summary>
    /// Callback passed to both ObscuredCheatingDetector and SpeedHackDetector in Start.
    /// </summary>
    void OnCheaterDetected()
    {
        m_HackingCheat = true;
    }

    /// <summary>
    /// Once flagged, every frame schedules ExitGame by name three seconds ahead, so the app quits
    /// about three seconds after the first detection.
    /// </summary>
    void Update()
    {
        if (m_HackingCheat)
            Invoke("ExitGame", 3f);
    }

    public void ExitGame()
    {
        Application.Quit();
    }


    /// <summary>
    /// The boss-data listener is registered in Awake so that a post before Start still updates the
    /// boss icon; Start also calls ShowInfoBossOnInit for data that is already loaded.
    /// </summary>
    void Awake()
    {
        SettingProject();
        Instance = this;
        this.RegisterListener(EventID.InitDataBoss, (sender, param) =>
        {
            ShowInfoBossOnInit();
        });
    }
    
    private void UpdateHighscore()
    {
        myHighScore.text = BattleManager.Instance.playerInfo.highScore.ToString();
        // Experience is truncated to int before getPlayerLvlbyExp turns it into a level.
        int plevel = (int)BattleManager.Instance.playerInfo.experience;
        plevel = BattleManager.Instance.getPlayerLvlbyExp(plevel);
        myLevel.text = plevel.ToString();
    }

    void Start()
    {
        this.RegisterListener(EventID.UpdateHighscore, (sender, param) => { UpdateHighscore(); });
        // Resets the time scale so the menu runs at normal speed whatever scale a previous scene
        // left.
        Time.timeScale = 1.0f;
        // Keeps the screen from dimming while the menu is open.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        this.PostEvent(EventID.InMainMenu, true);
        UpdateHighscore();
        userScore.SetActive(true);
		BattleManager.Instance.Init();
        ShowMainMenu();
        ObscuredCheatingDetector.StartDetection(OnCheaterDetected);
        SpeedHackDetector.StartDetection(OnCheaterDetected);
        CheckTutorial();
        // The achievement badge is refreshed only when the achievement list has entries.
        if (AchievementControl.instance.achievementJson.lstAchievementObject.Count > 0)
            SetNotifiAchievement();

        AdmobController.instance.HideNativeExpress();
        SingletonTemplate<CrossPromotionController>.Instance.ShowCrossPromotion();
        StartCoroutine(IELoadData());

        ShowInfoBossOnInit();
    }

    /// <summary>
    /// Called from LoadingSplash.HideSplash. It checks TypeSpecialPack values 0 to 11 by int cast
    /// and shows each pack whose saved open flag is 1, so those enum values must stay in that range
    /// and order.
    /// </summary>
    public void InitGameWhenLoadingScreen()
    {
        for (int i = 0; i < 12; i++)
        {
            TypeSpecialPack typeInGame = (TypeSpecialPack)i;
            if (DataManager.s_Instance.GetOpenSpecialPack(typeInGame) == 1)
            {
                Debug.Log("Show special pack "+typeInGame);
                panelSpecialPack.ShowPack(typeInGame);
            }
        }
    }

    IEnumerator IELoadData()
    {
        // The lambda reads PlayFabsControl.s_Instance every frame, so that instance must exist
        // while waiting.
        yield return new WaitUntil(() => PlayFabsControl.s_Instance.isLoadTitleDataDone && SingletonTemplate<AssetBundleManager>.Instance.loadDone);
        Debug.Log("load done");

        // Any nonzero eventXmas enables event handling. The popup shows at most once per run and
        // only if DataManager allows it, and the notice icon appears only until IsShowNoticeEvent
        // has been set.
        if (PlayFabsControl.s_Instance.eventXmas != 0)
        {
            if (!isShowPanelEvent)
            {
                isShowPanelEvent = true;
                if (DataManager.s_Instance.IsShowPopupEventChristmas)
                {
                    panelEventNotice.Show();
                }

            }
            if (!DataManager.s_Instance.IsShowNoticeEvent)
            {
                DataManager.s_Instance.IsShowNoticeEvent = true;
                iconNotice.gameObject.SetActive(true);
            }

        }
    }

    /// <summary>
    /// The default -1 makes GlobalMap open the page of the current road; a value above zero opens
    /// that page instead.
    /// </summary>
    public void ShowRoadShop(int map = -1)
    {
        GlobalMap.s_CurrentMap = map;
        PlaySoundClick();
        NotifyInfo.Instance.LoadScene(SceneName.Road, null);
    }

    public void CloseAbout()
    {
		PlaySoundClick();
        Intro.SetActive(false);
        // Closing plays the FadeOut animation instead of deactivating the panel; ShowAbout
        // activates it again.
        PanelAbout.GetComponent<Animator>().Play("FadeOut");
    }

    public void ShowAbout()
    {
		PlaySoundClick();
        Intro.SetActive(true);
        PanelAbout.SetActive(true);
    }

    /// <summary>
    /// Same key check as GlobalMap.ButtonPlay, but instead of loading a scene it hides the menu
    /// animation and hands over to carShowMainMenu.PlayGame.
    /// </summary>
    public void ButtonPlay()
    {
        if (BattleManager.Instance.playerInfo.key > 0)
        {
            UITopPlayerInfo.s_Instance.animationGasoline.SetActive(true);
            SoundManager.Instance.PlayOnShoot(SoundType.IntroGame);
            BattleManager.Instance.playerInfo.SubKey(1);
            KeyLifeRuntime.instance.ActionSubtractKey();
            animatorPanelMenu.Play("Hide");
            carShowMainMenu.PlayGame();
        }
        else
        {
            this.PostEvent(EventID.ActiveNotEnoughGasoline, true);
        }
    }
    
    /// <summary>
    /// Does nothing once the boss is dead or the event has ended. With energy it starts the boss
    /// intro coroutine and logs analytics. Without energy it plays the fail sound, shows the energy
    /// popup and marks SpecialPack02 as open, which is the flag InitGameWhenLoadingScreen reads.
    /// </summary>
    public void ButtonPlayWorldBoss()
    {
        if (SingletonSingle<WorldBossController>.s_Instance.bossDie || SingletonSingle<WorldBossController>.s_Instance.endEvent)
        {
            return;
        }

        if (BattleManager.Instance.playerInfo.energy > 0)
        {
            SoundManager.Instance.PlayOnShoot(SoundType.IntroGame);
            this.PostEvent(EventID.UpdateEnergyUI);
            animatorPanelMenu.Play("Hide");
            
            StartCoroutine(carShowMainMenu.PlayWorldBoss());
            GoogleAnalyticsControl.instance.LogScreen(ScreenLog.BossFighter);
            GoogleAnalyticsControl.instance.LogEventHaveLevel(TypeAnalyticsEvent.FightBoss, SingletonSingle<WorldBossController>.s_Instance.GetBossName());
        }
        else
        {
            SoundManager.Instance.PlayOnShoot(SoundType.Fail);
            worldBossPanel.popupEnergy.ShowPopup(true);
            DataManager.s_Instance.SetOpenSpecialPack(TypeSpecialPack.SpecialPack02, 1);
        }
            
    }

    public void OpenFanPage()
    {
        UITopPlayerInfo.s_Instance.OpenFanPage();
    }

    public void BtnShowRate()
    {
        PlaySoundClick();
        // Opens the store listing built from Application.identifier and logs the rate click.
        Application.OpenURL("market://details?id=" + Application.identifier);
        GoogleAnalyticsControl.instance.LogSocialClickRateApp();
    }

    /// <summary>
    /// The first call of the run shows the splash and hides the top bar, leaving the menu for
    /// LoadingSplash.HideSplash; later calls show the car and menu panel and run the first-time
    /// notice check. Both paths refresh the spin and lotto badges and missions, close Settings and
    /// About, and set the banner from IsRemoveAds.
    /// </summary>
    public void ShowMainMenu()
    {
        if (checkSplashScreen)
        {
            checkSplashScreen = false;
            splashScreen.SetActive(true);
            UITopPlayerInfo.s_Instance.gameObject.SetActive(false);
        }
        else
        {
            carCharacter.SetActive(true);
            PanelMainMenu.SetActive(true);
            panelNotice.CheckFirstTime();
        }
        NotifyInfo.Instance.character.SetActive(false);
        NoticeSpin();
        NoticeLotto();
        panelEvent.CheckMission();
        PanelSetting.SetActive(false);
        PanelAbout.SetActive(false);
        if(Profile.Instance.IsRemoveAds)
        {
            AdmobController.instance.hideBanner();
        }
        else
        {
            AdmobController.instance.showBanner();
        }
    }

    /// <summary>
    /// Unlike ShowLottoCount, this leaves the count text visible when the count is zero.
    /// </summary>
    public void NoticeLotto()
    {
        int lottocount = PanelLotto.GetFreeTicketCount();
        objStarLotto.SetActive(lottocount > 0);
        textLottoCount.text = lottocount.ToString();
    }

    public void NoticeSpin()
    {
        // The badge shows only when at least one spin is available.
        objStarLucky.SetActive(MysteryData.GetCountMystery() > 0);
        textLuckyCount.text = MysteryData.GetCountMystery().ToString();
    }

    public void ShowSetting()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        PanelSetting.SetActive(true);
        SoundManager.Instance.PlayOnShoot(SoundType.MenuTrasitionIn);
    }

    public void ShowLeaderboard()
    {
        GameServiceController.instance.ShowLeaderboard();
        PlaySoundClick();
    }

    public void ShowUpgrade()
    {
        PlaySoundClick();
        Upgrade.s_OpenShop = Upgrade.Panel.Default;
        NotifyInfo.Instance.LoadScene(SceneName.UpgradeCar, null);
    }

    public void ShowCarShop(int showcar = 0)
    {
        PlaySoundClick();
		CarShop.s_ShowCar = showcar;
        Upgrade.s_OpenShop = Upgrade.Panel.CarShop;
		NotifyInfo.Instance.LoadScene(SceneName.UpgradeCar, null);
    }

	public void ShowCarPainShop()
	{
		PlaySoundClick();
		Upgrade.s_OpenShop = Upgrade.Panel.PainShop;
        NotifyInfo.Instance.LoadScene(SceneName.UpgradeCar, null);
	}

	public void ShowExtraItemShop()
	{
		PlaySoundClick();
		Upgrade.s_OpenShop = Upgrade.Panel.ExtraItemShop;
        NotifyInfo.Instance.LoadScene(SceneName.UpgradeCar, null);
	}

    public void ButtonUpgradeDrone()
    {
        PlaySoundClick();
        NotifyInfo.Instance.LoadScene(SceneName.Drone, null);
    }

    public void LoginFB()
    {
        PlaySoundClick();
        FacebookManager.Instance.LoginFB();
    }

    public void ShareFB()
    {
        PlaySoundClick();
        FacebookManager.Instance.ShareFB();
    }

	void PlaySoundClick()
	{
		SoundManager.Instance.PlayOnShoot(SoundType.Click);
	}

    /// <summary>
    /// vSync is turned off because Unity ignores targetFrameRate while vSyncCount is above zero.
    /// </summary>
    void SettingProject()
    {
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;
    }

    /// <summary>
    /// Only makes sure the key exists with value 1; nothing here reads or resets it.
    /// </summary>
    void CheckTutorial()
    {
        if (!PlayerPrefs.HasKey("TutorialMenu"))
        {
            PlayerPrefs.SetInt("TutorialMenu", 1);
        }
    }

	public void ButtonShowLeaderboard()
	{
		SoundManager.Instance.PlayOnShoot(SoundType.Click);
        LeaderBoard.s_Instance.ShowPanel();
	}
    
    public void ActionLogin()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        Panel_Login.SetActive(false);
        GameServiceController.instance.Login();
    }
    
    public void Action_Close_Panel_Login()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        Panel_Login.SetActive(false);
    }

    public void ButtonUpgradePickup()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        panelPickup.SetActive(true);
    }

    public void ButtonMystery()
    {
		SoundManager.Instance.PlayOnShoot(SoundType.Click);
        mystery.SetActive(true);
		SoundManager.Instance.PlayOnShoot(SoundType.MenuTrasitionIn);
        GoogleAnalyticsControl.instance.LogScreen(ScreenLog.DiceRotateLucky);
    }

    public void ButtonDaily()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        daily.SetActive(true);
        SoundManager.Instance.PlayOnShoot(SoundType.MenuTrasitionIn);
        TimeDailyRuntime.instance.ButtonRewardDaily();
        GoogleAnalyticsControl.instance.LogScreen(ScreenLog.ScreenDaily);
    }

    public void ButtonAchievement()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.MenuTrasitionIn);
        panelAchievement.Show();
    }

    public void SetNotifiAchievement()
    {
        int countreward = AchievementControl.instance.CountAchievement();
        objStarAchievement.SetActive(countreward > 0);
        textAchivementCount.text = countreward.ToString();
    }

    public void ButtonMoreGameInMain()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
    }

    public void ShowLottoCount()
    {
        int lottocount = PanelLotto.GetFreeTicketCount();
        objStarLotto.SetActive(lottocount > 0);
        textLottoCount.text = lottocount.ToString();
        // Also hides the count text when there are no free tickets.
        textLottoCount.gameObject.SetActive(lottocount > 0);
    }

    public void ShowInfoBossOnInit()
    {
        if (SingletonSingle<WorldBossController>.s_Instance.initDataBoss)
        {
            buttonWorldBoss.SetIconBoss(SingletonSingle<WorldBossController>.s_Instance.GetBossIcon());
        }
    }

    /// <summary>
    /// Routes by enum name: any TypeIAP whose name contains "SpecialPack" goes to the special pack
    /// panel, and all others to the bundle pack panel. It goes through the static Instance rather
    /// than this object.
    /// </summary>
    public void PurchaseSuccess(TypeIAP typeIAPSuccess)
    {
        if (typeIAPSuccess.ToString().Contains("SpecialPack"))
        {
            Instance.panelSpecialPack.PurchaseSuccess(typeIAPSuccess);
        }
        else
        {
            Instance.panelBundlePack.PurchaseSuccess(typeIAPSuccess);
        }
    }
}
