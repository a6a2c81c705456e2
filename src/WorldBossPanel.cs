/*
 * Drives the world boss screen: BossInfoPanel writes the boss name, icon, health and the player's
 * damage share into UI elements, and WorldBossPanel fills them from WorldBossController once
 * ButtonShowPanelBoss has reloaded boss data and called ShowInfoWhenLoading. Update runs two
 * countdowns, a ten-minute energy refill timer and the boss close timer. The boss timer is written
 * to m_CountUI every frame, so CheckBossEnd must assign that counter first. Energy refills compare
 * times saved in PlayerPrefs under lastlocaltime and lastservertime with the server date, granting
 * one energy per ten elapsed minutes. Event listeners and button handlers switch between the main,
 * leaderboard and reward subpanels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ObserverFramework;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

[System.Serializable]
public class BossInfoPanel
{
    public Text bossName;
    public Image bossIcon;
    public Image healBar;
    public Text hpPercent;
    public Text heal;
    public Text playerName;
    public Text playerPresent;

    /// <summary>
    /// A negative current health is shown as 0 in both the text and the percent. For example, 250
    /// of 1000 gives "250/1000", "25%" and a fill amount of 0.25.
    /// </summary>
    public void DisplayHeal(int _currentHeal, int _totalHeal)
    {
        heal.text = string.Format("{0}/{1}", _currentHeal< 0? 0: _currentHeal, _totalHeal);
        hpPercent.text = string.Format("{0}", Mathf.RoundToInt(_currentHeal < 0 ? 0 : ((float)_currentHeal / _totalHeal *100))+"%" );
        healBar.fillAmount = (float)_currentHeal / _totalHeal;
    }

    public void DisplayBoss(string name, Sprite icon)
    {
        bossName.text = name;
        bossIcon.sprite = icon;
        bossIcon.SetNativeSize();
    }

    /// <summary>
    /// The value is formatted with "F", which uses the culture's default number of decimals, so
    /// 12.5 shows as "12.50%" in most cultures.
    /// </summary>
    public void DisplayPlayer(string namePlayer, float present)
    {
        playerName.text = namePlayer;
        playerPresent.text = present.ToString("F") + "%";
    }
}
public class WorldBossPanel : MonoBehaviour
{
    public const int TOTAL_SECOND_OF_HOUR = 86400;
    #region MAIN GROUP VARIABLS
    [Header("Big Group")]
    public GameObject mainPanel;
    public GameObject leaderboardPanel;
    public GameObject rewardPanel;
    #endregion
    #region ENERGY VARIABLES
    public const int LEADERBOARD_AMOUNT = 3;
    /// <summary>
    /// Minutes left in the energy refill countdown. It starts at 10 and is set back to 10 each time
    /// a full cycle ends.
    /// </summary>
    private int m_Minutes = 10;

    /// <summary>
    /// One icon per energy point. InitEnergyPanel enables the first energy entries, so the array
    /// needs at least as many entries as the player's energy.
    /// </summary>
    public _2dxFX_DestroyedFX[] energys;
    public Sprite energyEnable;
    public Sprite energyDisable;
    #endregion

    public GameObject leaderBoardGroup;
    public WBLeaderBoardItem leaderboardItem;

    public BossInfoPanel bossInfo = new BossInfoPanel();

    public CounterUI counterUI;
    public CounterUI timeBoss;
    public CounterUI timeUntilNewBoss;

    public GameObject giftFrame;
    public GameObject btnLeaderboard;
    public GameObject btnClaim;
    public GameObject btnCloseBoss;
    public WBRewardSuccess rewardSuccess;
    public GameObject btnAddEnergy;
    public WBPopupEnergy popupEnergy;
    public WBBonusEffectBox bonusEffectBox;

    public string[] bossNames;

    [Header("Car And Drone Icon")]
    public Sprite[] carIcons;
    public Sprite[] droneIcons;

    WorldBossController worldBossController;

    #region Time count
    /// <summary>
    /// m_Count runs the energy countdown (m_Minutes, m_Seconds). m_BossCount runs the boss
    /// countdown (hour, minute, second). m_CountUI is the counter that the boss time goes to, and
    /// CheckBossEnd chooses it.
    /// </summary>
    private float m_Seconds;
    private int m_BossMinute;
    private int m_BossHour;
    private float m_BossSecond;
    private bool m_Count;
    private bool hacked;
    private bool m_BossCount;
    private bool m_NewBoss;
    private CounterUI m_CountUI;
    #endregion

    private List<WBLeaderBoardItem> listLeaderboardItem = new List<WBLeaderBoardItem>();

    /// <summary>
    /// Each event maps to one refresh method, so other code can update this panel without holding a
    /// reference to it.
    /// </summary>
    private void Awake()
    {
        worldBossController = SingletonSingle<WorldBossController>.s_Instance;
        this.RegisterListener(EventID.UpdateEnergyUI, (sender, param) => UpdateEnergyUI());

        this.RegisterListener(EventID.ReloadLeaderBoardWorldBoss, (sender, param) => ReloadLeaderBoard());

        this.RegisterListener(EventID.ReloadPanelWorldBoss, (sender, param) => ReloadPanel());

        this.RegisterListener(EventID.UpdateCounterWorldBoss, (sender, param) => CheckWhenEnable());

        this.RegisterListener(EventID.UpdateEnergyAfterBuy, (sender, param) => UpdateEnergyPanelAfterBuy());
    }
	
    /// <summary>
    /// In the energy countdown, the frame time is taken off the seconds. When the seconds reach 0,
    /// one minute is taken and the seconds become 60. At 0 minutes and under one whole second (for
    /// example 0.4 s, which truncates to 0), the timer restarts at 10:00 and
    /// HandleCounterEnergyTime checks the server time and grants energy.
    /// </summary>
    private void Update()
    {
        if (m_Count)
        {
            m_Seconds -= Time.deltaTime;
            if (m_Seconds <= 0)
            {
                m_Minutes--;
                m_Seconds = 60;
            }
            if (m_Minutes == 0 && (int) m_Seconds == 0)
            {
                this.m_Minutes = 10;
                this.m_Seconds = 0;
                StartCoroutine(HandleCounterEnergyTime());
            }
            counterUI.UpdateText((int) m_Seconds, m_Minutes);
        }

        // The boss countdown takes an hour each time the minutes go below 0, then sets the minutes
        // to 59. It stops at zero.
        if (m_BossCount)
        {
            this.m_BossSecond -= Time.deltaTime;
            if (m_BossSecond <= 0)
            {
                this.m_BossMinute--;
                m_BossSecond = 60;
            }
            if (m_BossMinute < 0)
            {
                this.m_BossHour--;
                this.m_BossMinute = 59;
            }
            if (m_BossHour < 0)
            {
                this.m_BossHour = 0;
                this.m_BossMinute = 0;
                this.m_BossSecond = 0f;
                m_BossCount = false;
            }

            if (!m_NewBoss)
                m_CountUI.UpdateText(this.m_BossSecond, this.m_BossMinute, this.m_BossHour);
            else
                m_CountUI.UpdateText(this.m_BossSecond, this.m_BossMinute, this.m_BossHour);
        }
        else
        {
            // When the boss countdown is stopped, the frozen values are still written each frame,
            // which after UpdateTime or expiry is 0:00:00.
            m_CountUI.UpdateText(this.m_BossSecond, this.m_BossMinute, this.m_BossHour);
        }
    }
	
    /// <summary>
    /// This is the callback that runs after the controller reloads boss data. CheckBossEnd runs
    /// before GetBossTime, so m_CountUI already points at the right counter when the boss time
    /// arrives.
    /// </summary>
    public void ShowInfoWhenLoading()
    {
        worldBossController = SingletonSingle<WorldBossController>.s_Instance;

        bossInfo.DisplayBoss(worldBossController.GetBossName(), worldBossController.GetBossIcon());
        bossInfo.DisplayHeal(worldBossController.GetCurrentBossHeal(), worldBossController.GetTotalBossHeal());

        // GetNamePlayer is asked about the user's name, or about the id when the name is empty. If
        // it returns empty, the PlayFab player name is used instead.
        string displayName = worldBossController.GetNamePlayer(worldBossController.currentUser.name != string.Empty? worldBossController.currentUser.name: worldBossController.currentUser.id) != string.Empty ?
            worldBossController.GetNamePlayer(worldBossController.currentUser.name != string.Empty ? worldBossController.currentUser.name : worldBossController.currentUser.id) :
            PlayFabsControl.s_Instance.currentPlayer.Name;

        // The stored damage share is a fraction, so 0.125 is shown as 12.50%.
        bossInfo.DisplayPlayer(displayName,worldBossController.currentUser.totalPercentDamagedDealed * 100);

        ReloadLeaderboardAround();
        InitEnergyPanel();
        CheckWhenEnable();
        CheckBossEnd();

        BackToMainPanel();

        ShowBonusBox();
        // The first callback re-runs CheckBossEnd. The second fills the boss countdown from the
        // close time, the current time and the connection state.
        SingletonSingle<WorldBossController>.s_Instance.GetBossTime(() => CheckBossEnd(), (closeTime, nowTime, connected) => UpdateTime(closeTime, nowTime, connected));
    }

    public void ReloadLeaderBoard()
    {
        Debug.LogError("reload leaderboard");
        // The cached items are destroyed and forgotten. Because the cached count is then 0, the next
        // ReloadLeaderboardAround instantiates new ones.
        foreach (var item in listLeaderboardItem)
        {
            Destroy(item.gameObject);
        }
        listLeaderboardItem.Clear();
    }

    /// <summary>
    /// Entries removed by ReloadLeaderBoard come back only when ReloadLeaderboardAround runs next,
    /// during ShowInfoWhenLoading.
    /// </summary>
    public void ReloadPanel()
    {
        gameObject.SetActive(true);
        ReloadLeaderBoard();
    }

    /// <summary>
    /// Every icon is reset to disabled, then the first energy icons are enabled. For example, an
    /// energy of 3 lights icons 0 to 2.
    /// </summary>
    public void InitEnergyPanel()
    {
        for (int i = 0; i < energys.Length; ++i)
        {
            energys[i].CanvasImage.sprite = energyDisable;
        }
        for (int i = 0; i < BattleManager.Instance.playerInfo.energy; ++i)
        {
            energys[i].CanvasImage.sprite = energyEnable;
        }
    }

    /// <summary>
    /// Picks the last filled slot (energy minus 1, but not below 0) and raises its Destroyed value
    /// by 0.1 each frame until it reaches 1, which takes about ten frames. It then resets the
    /// effect, shows the disabled sprite and deactivates this panel's GameObject.
    /// </summary>
    public IEnumerator SubEnergyUIEffect()
    {
        int energeIndexSub = BattleManager.Instance.playerInfo.energy - 1;
        if (energeIndexSub < 0)
            energeIndexSub = 0;
        while (energys[energeIndexSub].Destroyed < 1)
        {
            energys[energeIndexSub].Destroyed += 0.1f;
            yield return null;
        }

        energys[energeIndexSub]._Alpha = 0f;
        energys[energeIndexSub].Destroyed = 0;
        energys[energeIndexSub].CanvasImage.sprite = energyDisable;
        energys[energeIndexSub]._Alpha = 1f;
        gameObject.SetActive(false);
    }

    public void UpdateEnergyUI()
    {
        // The coroutine reads the energy before its first yield, which is before SubEnergy(1)
        // below. With energy 4, slot 3 is dimmed and the energy then becomes 3.
        StartCoroutine(SubEnergyUIEffect());

        StartCount();
        counterUI.gameObject.SetActive(true);

        // The times are saved again when none is stored or when energy is full before this spend,
        // so the refill window starts when energy first drops below 5. The server time is saved
        // only after the connection check succeeds. A failed check stops the countdown.
        if (PlayerPrefs.GetString("lastservertime") == null || PlayerPrefs.GetString("lastservertime") == string.Empty
            || BattleManager.Instance.playerInfo.energy == 5)
        {
            Debug.Log("first add server time");
            worldBossController.StartCoroutine(worldBossController.CheckInternetConnect((isConnected) =>
            {
                if (isConnected)
                {
                    PlayerPrefs.SetString("lastservertime", worldBossController.Date.ToString());
                }
                else
                {
                    Debug.LogError("Connection corrupted");
                    StopCount();
                }
            }));

            
        }
        if (PlayerPrefs.GetString("lastlocaltime") == null || PlayerPrefs.GetString("lastlocaltime") == string.Empty
            || BattleManager.Instance.playerInfo.energy == 5)
        {
            Debug.Log("first add local time");
            PlayerPrefs.SetString("lastlocaltime", System.DateTime.Now.ToString());
            Debug.Log(System.DateTime.Now.ToString());
        }

        BattleManager.Instance.playerInfo.SubEnergy(1);
    }

    /// <summary>
    /// Below full energy, the time since lastlocaltime decides the path. Ten minutes or more hands
    /// over to the server check. Less resumes the countdown at the remainder: 3 min 20 s elapsed
    /// gives 9-3 = 6 minutes and 60-20 = 40 seconds, which is 6:40. DateTime.Parse needs
    /// lastlocaltime to hold a date written by DateTime.Now.ToString().
    /// </summary>
    public void CheckWhenEnable()
    {
        Debug.Log("Energy " + BattleManager.Instance.playerInfo.energy);
        if (BattleManager.Instance.playerInfo.energy < 5)
        {
            btnAddEnergy.SetActive(true);

            TimeSpan lastlocaltimeCheck = System.DateTime.Now.Subtract(DateTime.Parse(PlayerPrefs.GetString("lastlocaltime")));

            if (lastlocaltimeCheck.TotalSeconds >= 600)
            {
                worldBossController.StartCoroutine(HandleCounterEnergyTime());
            }
            else
            {
                m_Minutes = lastlocaltimeCheck.Minutes <= 0 ? 9 : 9 - lastlocaltimeCheck.Minutes; 
                m_Seconds = 60 - lastlocaltimeCheck.Seconds;
                Count();
            }
        }
        else
        {
            btnAddEnergy.SetActive(false);
        }
    }

    /// <summary>
    /// Chooses where the boss time is shown. For a dead boss, it shows the close button and writes
    /// to timeUntilNewBoss. Otherwise it writes to timeBoss.
    /// </summary>
    public void CheckBossEnd()
    {
        Debug.Log("worldBossController.LastHit=" + worldBossController.LastHitReward);
        if (worldBossController.bossDie)
        {
            btnCloseBoss.SetActive(true);
            timeBoss.gameObject.SetActive(false);
            m_NewBoss = true;
            m_CountUI = timeUntilNewBoss.gameObject.GetComponent<CounterUI>();
        }
        else
        {
            btnCloseBoss.SetActive(false);
            timeBoss.gameObject.SetActive(true);
            m_CountUI = timeBoss.gameObject.GetComponent<CounterUI>();
        }
    }

    /// <summary>
    /// This overload sets the energy countdown, not the boss countdown.
    /// </summary>
    public void UpdateTime(int _minute, float _second)
    {
        m_Minutes = _minute;
        m_Seconds = _second;
    }

    public void Count()
    {
        if (!m_Count)
        {
            StartCount();
            counterUI.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Waits for the controller's connection check to finish. The elapsed time is the server date
    /// minus the saved lastservertime. If nothing is saved, lastCheck stays at DateTime's minimum
    /// value, so the elapsed time is very large.
    /// </summary>
    public IEnumerator HandleCounterEnergyTime()
    {
        DateTime lastCheck = new DateTime();
        yield return worldBossController.StartCoroutine(worldBossController.CheckInternetConnect((isConnected) =>
        {
            if (isConnected)
            {
                if (PlayerPrefs.GetString("lastservertime") != null && PlayerPrefs.GetString("lastservertime") != string.Empty)
                    lastCheck = DateTime.Parse(PlayerPrefs.GetString("lastservertime"));
                TimeSpan lastlocaltimeCheck = worldBossController.Date.Subtract(lastCheck);
                Debug.Log(lastlocaltimeCheck.Minutes);
                
                // Each full ten minutes grants one energy: 35.7 elapsed minutes truncates to 35,
                // and 35 / 10 gives 3. Under ten minutes, the countdown resumes with the same
                // remainder arithmetic as CheckWhenEnable.
                if (lastlocaltimeCheck.TotalSeconds >= 600)
                {
                    Debug.Log("Not hack");
                    hacked = false;
                    HandleAddEnergy((int)lastlocaltimeCheck.TotalMinutes / 10);
                    StartCount();
                    counterUI.gameObject.SetActive(true);
                }
                else
                {
                    Debug.LogError("Time hack detected");
                    hacked = true;
                    m_Minutes = lastlocaltimeCheck.Minutes <= 0 ? 9 : 9 - lastlocaltimeCheck.Minutes;
                    m_Seconds = 60 - lastlocaltimeCheck.Seconds;
                    StartCount();
                    counterUI.gameObject.SetActive(true);
                }
            }
            else
            {
                Debug.LogError("Connection corrupted");
                StopCount();
            }
        }));

        // This runs after the connection check. Full energy (5) hides the countdown and the add
        // button. Any other value keeps the countdown running.
        if (BattleManager.Instance.playerInfo.energy == 5)
        {
            StopCount();
            counterUI.gameObject.SetActive(false);
            btnAddEnergy.SetActive(false);
        }
        else
        {
            StartCount();
            counterUI.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Both times are saved again before energy is added, so the next ten-minute window starts now.
    /// Leftover minutes, such as the 5 in 35, are not carried over.
    /// </summary>
    void HandleAddEnergy(int amount)
    {
        PlayerPrefs.SetString("lastlocaltime", System.DateTime.Now.ToString());
        PlayerPrefs.SetString("lastservertime", worldBossController.Date.ToString());
        BattleManager.Instance.playerInfo.AddEnergy(amount);
        InitEnergyPanel();
    }

    public void StartCount()
    {
        m_Count = true;
    }

    public void StopCount()
    {
        m_Count = false;
    }

    /// <summary>
    /// The time left is closeTime minus nowTime shifted 8 hours earlier. For 2 h 15 min 30 s left:
    /// the hours are 2, the minutes are 135 % 120 = 15, and the seconds are 8130 % 8100 = 30. The
    /// guard needs at least one whole hour, which also keeps both modulo divisors non-zero. With
    /// less than an hour left, or no connection, the countdown is set to 0:00:00 and stopped.
    /// </summary>
    public void UpdateTime(DateTime closeTime, DateTime nowTime, bool connected)
    {
        if (connected)
        {
            TimeSpan totalTime = closeTime.Subtract(nowTime.AddHours(-8));
            if ((int) totalTime.TotalHours > 0 && (int) totalTime.TotalMinutes > 0)
            {
                m_BossHour = (int) totalTime.TotalHours;
                m_BossMinute = (int) totalTime.TotalMinutes % ((int) totalTime.TotalHours * 60);
                m_BossSecond = (int) totalTime.TotalSeconds % ((int) totalTime.TotalMinutes * 60);
                m_BossCount = true;
            }
            else
            {
                m_BossHour = 0;
                m_BossMinute = 0;
                m_BossSecond = 0f;
                m_BossCount = false;
            }
        }
        else
        {
            m_BossHour = 0;
            m_BossMinute = 0;
            m_BossSecond = 0f;
            m_BossCount = false;
        }
        
    }

    public void ShowPanelRewardSuccess(List<RewardGiveUI> lstrewardGiveUI, List<RewardGiveUI> lstrewardGiveLastHit )
    {
        // The scale is put back to 1 here because ButtonHideReward shrinks the popup to 0.
        rewardSuccess.transform.localScale = Vector3.one;
        rewardSuccess.transform.DOScale(1f, 0.2f);
        rewardSuccess.gameObject.SetActive(true);
        rewardSuccess.SetListRewardListSuccess(lstrewardGiveUI);
        // ButtonClaim always passes a list for last-hit rewards, but it stays empty unless this
        // user made the last hit.
        if (lstrewardGiveLastHit != null)
        {
            rewardSuccess.SetListRewardLastHitSuccess(lstrewardGiveLastHit);
        }
    }

    /// <summary>
    /// After a purchase, the icons are redrawn from the new energy, and the refill countdown and
    /// the add button are hidden.
    /// </summary>
    public void PurchaseEnergySuccess()
    {
        InitEnergyPanel();
        UpdateEnergyPanelAfterBuy();
        btnAddEnergy.SetActive(false);
    }

    public void UpdateEnergyPanelAfterBuy()
    {
        StopCount();
        counterUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// ShowPanelBoss index 0 is the main panel, 1 is the leaderboard and 2 is the reward panel.
    /// </summary>
    public void ShowLeaderboard()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        ShowPanelBoss(1);
    }

    public void ButtonShowRewardPanel()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        ShowPanelBoss(2);
    }

    /// <summary>
    /// This also hides the "Please wait..." box that ButtonShowPanelBoss opens, because
    /// ShowInfoWhenLoading calls it last.
    /// </summary>
    public void BackToMainPanel()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        gameObject.SetActive(true);
        NotifyInfo.Instance.HideLoadingChatBox();
        ShowPanelBoss(0);
    }

    /// <summary>
    /// The screen opens only when the game services login is active. Boss data is reloaded first,
    /// and ShowInfoWhenLoading fills the panel when that finishes.
    /// </summary>
    public void ButtonShowPanelBoss()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);

        worldBossController = SingletonSingle<WorldBossController>.s_Instance;

        bool authenticated = false;
        authenticated = Plugin.GameServiceController.instance.isLogin;

        if (authenticated)
        {
            NotifyInfo.Instance.ShowLoadingChatbox("Please wait...");
            worldBossController.ReloadDataBoss(() => ShowInfoWhenLoading());
        }
        else
        {
            NotifyInfo.Instance.HideLoadingChatBox();
            NotifyInfo.Instance.SetInfo("Please login game services and try again!", 0f);
        }
    }
    /// <summary>
    /// Each car or drone bonus is mapped to an icon by its enum's integer value. The box gets the
    /// health bonus of the first car entry and the damage bonus of the first drone entry, so each
    /// array needs at least one element.
    /// </summary>
    public void ShowBonusBox()
    {
        BonusEffectData bonusData = SingletonSingle<WorldBossController>.s_Instance.GetCurrentBonusEffect();
        Sprite[] carTmp = new Sprite[bonusData.carBonus.Length];
        Sprite[] droneTmp = new Sprite[bonusData.droneBonus.Length];
        if (bonusData.carBonus != null)
        {
            for (int i = 0; i < bonusData.carBonus.Length; i++)
            {
                carTmp[i] = carIcons[(int)bonusData.carBonus[i].car];
            }
        }
        if (bonusData.droneBonus != null)
        {
            for (int i = 0; i < bonusData.droneBonus.Length; i++)
            {
                droneTmp[i] = droneIcons[(int)bonusData.droneBonus[i].drone];
            }
        }
        bonusEffectBox.SetBonusEffectData(carTmp, droneTmp, bonusData.carBonus[0].bonusHealth.ToString(), bonusData.droneBonus[0].bonusDamage.ToString());
    }

    public void ShowPanelBoss(int currentPanel)
    {
        Tweener tweener = null;
        float moveToX = 50;
        float speed = 0.3f;

        // Each active subpanel gets a slide to x = -50, but only the last one found (checked in
        // the order main, leaderboard, reward) is deactivated straight away.
        if (mainPanel.activeSelf)
        {
            tweener = mainPanel.transform.DOMoveX(-moveToX, speed).SetTarget(mainPanel);
        }
        if (leaderboardPanel.activeSelf)
        {
            tweener = leaderboardPanel.transform.DOMoveX(-moveToX, speed).SetTarget(leaderboardPanel);
        }
        if (rewardPanel.activeSelf)
        {
            tweener = rewardPanel.transform.DOMoveX(-moveToX, speed).SetTarget(rewardPanel);
        }

        if (tweener != null)
        {
            var target = (GameObject) tweener.target;
            target.SetActive(false);
        }

        GameObject gOSelect = null;
        switch (currentPanel)
        {
            case 0:
                gOSelect = mainPanel;
                break;
            case 1:
                gOSelect = leaderboardPanel;
                break;
            case 2:
                gOSelect = rewardPanel;
                break;
        }

        // The chosen panel is placed at world x = 50, activated, and slid to x = 0 over 0.3
        // seconds.
        var posSelect = gOSelect.transform.position;
        posSelect.x = moveToX;

        gOSelect.transform.position = posSelect;
        gOSelect.SetActive(true);
        gOSelect.transform.DOMoveX(0f, speed);

    }

    private void ReloadLeaderboardAround()
    {
        int countLeaderboard = worldBossController.GetLeaderBoardList().Count;
        Debug.Log("countLeaderboard=" + countLeaderboard);
        foreach (var item in listLeaderboardItem)
        {
            item.gameObject.SetActive(false);
        }
        // With no entries, the leaderboard button is hidden. Each shown entry uses the name, or
        // the id when the name is empty, and the share times 100 with two decimals. For example, 5
        // entries with 1 cached item reuses that item and creates 2 more.
        if (countLeaderboard > 0)
        {
            btnLeaderboard.SetActive(true);
            int i = countLeaderboard;
            // At most three entries are shown. Cached items are hidden, then reused, and only the
            // missing ones are instantiated.
            i = Mathf.Clamp(i, 0, LEADERBOARD_AMOUNT);

            int createdLeaderboardItemCount = listLeaderboardItem.Count;
            for (int count = 0; count < i; count++)
            {
                var userData = worldBossController.GetLeaderBoardList()[count];
                if (count >= createdLeaderboardItemCount)
                {
                    var tmpLeaderboardItem = Instantiate(leaderboardItem, leaderBoardGroup.transform);
                    tmpLeaderboardItem.gameObject.SetActive(true);
                    tmpLeaderboardItem.Init(userData.name != string.Empty ? userData.name : userData.id, (userData.totalPercentDamagedDealed * 100).ToString("F"), false, null, userData.avatar);
                    listLeaderboardItem.Add(tmpLeaderboardItem);
                }
                else
                {
                    var tmpLeaderboardItem = listLeaderboardItem[count];
                    tmpLeaderboardItem.gameObject.SetActive(true);
                    tmpLeaderboardItem.Init(userData.name != string.Empty ? userData.name : userData.id, (userData.totalPercentDamagedDealed * 100).ToString("F"), false, null, userData.avatar);
                }
            }
        }
        else
        {
            btnLeaderboard.SetActive(false);
        }
    }

    /// <summary>
    /// The popup shrinks to 0 over 0.2 seconds and is deactivated only when the tween completes.
    /// </summary>
    public void ButtonHideReward()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        var tweener = rewardSuccess.transform.DOScale(0f, 0.2f);
        tweener.OnComplete(() => rewardSuccess.gameObject.SetActive(false));
    }

    /// <summary>
    /// The claim button is hidden first so the claim can't be pressed twice. The general rewards
    /// come from GiveReward. A user whose id matches LastHitReward also submits the boss reward and
    /// gets the last-hit items. ClearRewardWasWar runs only after both lists are built.
    /// </summary>
    public void ButtonClaim()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        List<RewardGiveUI> lstrewardGiveUI = new List<RewardGiveUI>();
        List<RewardGiveUI> lstrewardGiveLastHit = new List<RewardGiveUI>();
        btnClaim.SetActive(false);
        lstrewardGiveUI = worldBossController.GiveReward();
        if (worldBossController.LastHitReward == worldBossController.userID)
        {
            worldBossController.SubmitUpdateCurrentUser((int)worldBossController.BossReward, worldBossController.userRewardEndEvent);
            lstrewardGiveLastHit = worldBossController.GetRewardItem(worldBossController.rewardConstructLastHit);
        }

        worldBossController.ClearRewardWasWar();

        ShowPanelRewardSuccess(lstrewardGiveUI, lstrewardGiveLastHit);

    }

    public void ButtonAddEnergy()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        popupEnergy.ShowPopup(false);
    }
}
