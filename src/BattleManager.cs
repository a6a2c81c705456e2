/*
 * Holds game-wide state that outlives scene loads: player info, saved sound and music volumes,
 * pause, an experience-to-level table, weighted pickup choice, car upgrade stats and the speed
 * that rises during a run. Awake claims a single persistent instance, builds the level table, runs
 * Init and then fills the pickup tables, so level lookups inside Init already work. Resource setup
 * waits in a coroutine until the asset bundle manager reports it is done. The static s_GlobalSpeed
 * and s_GlobalSpeedRatio are shared with the rest of the game, and Init and SetSpeedLevelGame
 * rewrite the speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BattleManager : MonoBehaviour
{

    public PlayerInfo playerInfo;
	public ResourceManager resources;
    [HideInInspector]
    public int CountRateGame;

    public MySceneManager mySceneManagerScript;
    public bool isFreezed;
    private bool m_IsPause;
    private float m_ValueSound;
    private float m_ValueMusic;

    [HideInInspector]
    public string KeyNameItem;



    public CarColorEnum CurrentCarColor { get; set; }
    public RoadEnum CurrentRoadColor { get; set; }
    public int CountSpeedLevel { get; set; }
    public float SpeedEnemyPlus { get; set; }

    public bool WorldBoss { get; set; }
    public int CountDamageWorldBoss { get; set; }

    public static float s_GlobalSpeed = 6.5f;
    public static float s_GlobalSpeedRatio = 1.0f;
    public int BonusHealthEffect { get; set; }
    public int BonusDamageEffect { get; set; }
    public float speedFarPlus { get; set; }

    /// <summary>
    /// Pausing sets Time.timeScale to 0, which freezes scaled time for the whole game. Unpausing
    /// puts it back to 1.
    /// </summary>
    public bool IsPause
    {
        get
        {
            return m_IsPause;
        }
        set
        {
            m_IsPause = value;
            Time.timeScale = value == true ? 0 : 1;
        }
    }


    public float GetValueSound()
    {
        return m_ValueSound;
    }

    /// <summary>
    /// Pass isSave false to change the volume for this session only, without writing it to Profile.
    /// </summary>
    public void SetValueSound(float value, bool isSave = true)
    {
        m_ValueSound = value;
        if (isSave)
        {
            Profile.Instance.Save("SoundSetting", m_ValueSound);
        }
    }

    public float GetValueMusic()
    {
        return m_ValueMusic;
    }

    public void SetValueMusic(float value, bool isSave = true)
    {
        m_ValueMusic = value;
        if (isSave)
        {
            Profile.Instance.Save("MusicSetting", m_ValueMusic);
        }
    }

    public static BattleManager m_Instance;

    /// <summary>
    /// On first access, if Awake has not set the instance yet, looks up the scene's BattleManager
    /// and marks it to survive scene loads.
    /// </summary>
    public static BattleManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<BattleManager>();
                DontDestroyOnLoad(m_Instance.gameObject);
            }
            return m_Instance;
        }
    }

    void OnCheaterDetected()
    {
        Application.Quit();
    }

    void Start() {
    }

    void Awake()
    {
        // The first BattleManager to wake becomes the instance. Any later copy destroys its whole
        // GameObject, so only one set of state persists.
        if (m_Instance == null || m_Instance == this)
        {
            m_Instance = this;
            DontDestroyOnLoad(this);

            // The level table must exist before Init, which calls getPlayerLvlbyExp to choose the
            // road range.
            InitPlayerLvlList();
            Init();

            InitPickUpRatio();

            StartCoroutine(LoadAssetForResource());
        }
        else if (this != m_Instance)
        {
            Destroy(gameObject);
            return;
        }
    }

    private void InitForAssetbundle(bool result)
    {
        if (result == false)
            return;

        resources.Init();
    }

    /// <summary>
    /// resources.Init runs only after the asset bundle manager sets loadDone, which is checked
    /// every frame.
    /// </summary>
    IEnumerator LoadAssetForResource()
	{
        yield return new WaitUntil(()=>SingletonTemplate<AssetBundleManager>.Instance.loadDone);

            resources.Init();
	}

    private int[] m_PlayerLvlList;

    /// <summary>
    /// Fills 1000 cumulative experience thresholds whose gaps grow each level. The step starts at
    /// 10 and grows by an increment that starts at 5 and itself grows by 2 each time. Trace: the
    /// gaps are 10, 15, 22 and 31, so the entries are 0, 10, 25, 47 and 78. Growth is roughly
    /// cubic, and the last entry is about 334 million, within int range.
    /// </summary>
    private void InitPlayerLvlList()
    {
        int sum = 0;
        int step = 10;
        int increment = 5;

        m_PlayerLvlList = new int[1000];
        for (int i = 0; i < 1000; i++)
        {
            m_PlayerLvlList[i] = sum;
            sum += step;
            step += increment;
            increment += 2;
        }
    }

    public int[] PlayerLvlList() {
        return m_PlayerLvlList;
    }

    /// <summary>
    /// Scans from the top and returns the highest index from 1 up whose threshold is strictly below
    /// exp, otherwise 0. With the table 0, 10, 25: exp 10 gives 0, exp 11 gives 1 and exp 26 gives
    /// 2. Reaching a threshold exactly is therefore not yet the next level.
    /// </summary>
    public int getPlayerLvlbyExp(int exp)
    {
        for (int i = m_PlayerLvlList.Length-1; i > 0; i--)
        {
            if (exp > m_PlayerLvlList[i])
            {
                return i;
            }
        }
        return 0;
    }

    public int GetPlayerLevel()
    {
        // Experience is truncated to int before the lookup.
        int level = getPlayerLvlbyExp((int)playerInfo.experience);
        return level;
    }


    #region Pickup
    float[] m_SpawnWithRatio;
    PoolObject[] m_PickupPoolID;
    /// <summary>
    /// Weights for eleven pickup slots, totalling 102. Each slot's chance is its weight over that
    /// total, so slot 0 comes up about 78% of the time.
    /// </summary>
    private void InitPickUpRatio()
    {
        m_SpawnWithRatio = new float[11];
        m_SpawnWithRatio[0] = 80;//PickupCoinObj
        m_SpawnWithRatio[1] = 6;//PickupCoinObj10
        m_SpawnWithRatio[2] = 2;//PickupMagnet
        m_SpawnWithRatio[3] = 1;//PickupScoreX2
        m_SpawnWithRatio[4] = 1;//PickupScoreX3
        m_SpawnWithRatio[5] = 1;//PickupScoreX4
        m_SpawnWithRatio[6] = 1;//PickupScoreX5
        m_SpawnWithRatio[7] = 4;//PickupRepairHealth
        m_SpawnWithRatio[8] = 1;//PickupImmortal
        m_SpawnWithRatio[9] = 3;//PickupDouleShoot
        m_SpawnWithRatio[10] = 2;//PickupDoubleCoin

        #region Save Pool ID

        // Table indexed by the PickUpType value cast to int. GetNamePickUp reads it back, so a
        // type whose value is 14 or more is out of range.
        m_PickupPoolID = new PoolObject[14];
        m_PickupPoolID[(int)PickUpType.PickupCoin] = PoolObject.PickupCoin;
        m_PickupPoolID[(int)PickUpType.PickupCoin10] = PoolObject.PickupCoin10;
        m_PickupPoolID[(int)PickUpType.PickupMagnet] = PoolObject.PickupMagnet;
        m_PickupPoolID[(int)PickUpType.PickupScoreX2] = PoolObject.PickupScoreX2;
        m_PickupPoolID[(int)PickUpType.PickupScoreX3] = PoolObject.PickupScoreX3;
        m_PickupPoolID[(int)PickUpType.PickupScoreX4] = PoolObject.PickupScoreX4;
        m_PickupPoolID[(int)PickUpType.PickupScoreX5] = PoolObject.PickupScoreX5;
        m_PickupPoolID[(int)PickUpType.PickupRepairHealth] = PoolObject.PickupRepairHealth;
        m_PickupPoolID[(int)PickUpType.PickupImmortal] = PoolObject.PickupImmortal;
        m_PickupPoolID[(int)PickUpType.PickupDoubleShoot] = PoolObject.PickupDoubleShoot;
        m_PickupPoolID[(int)PickUpType.PickupDoubleCoin] = PoolObject.PickupDoubleCoin;
        m_PickupPoolID[(int)PickUpType.PickupMystery] = PoolObject.PickupMystery;
        m_PickupPoolID[(int)PickUpType.PickupDoubleCoin] = PoolObject.PickupDoubleCoin;

        #endregion
    }

    public PoolObject GetNamePickUp(PickUpType type)
    {
        return m_PickupPoolID[(int)type];
    }

    /// <summary>
    /// Weighted draw. It sums the whole-number part of each weight, picks a float in [0, total],
    /// then subtracts weights in order until the remainder falls under one. Example with total 102:
    /// a draw of 85 is not under 80, so slot 0 is passed and 5 remains, which is under 6, so slot 1
    /// is returned. A draw equal to the total matches no slot and falls through to the final
    /// return.
    /// </summary>
    public int RandomPickUpWithRatio()
    {
        float total = 0;
        foreach (float item in m_SpawnWithRatio) {
            int itemInt = (int)item;
            total += itemInt;
        }
        float ra = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < m_SpawnWithRatio.Length; i++)
        {
            if (ra < m_SpawnWithRatio[i])
                return i;

            ra -= m_SpawnWithRatio[i];
        }

        //Always return last PickupItem if total percent < 100;
        return m_SpawnWithRatio.Length - 1;
    }

    #endregion

    /// <summary>
    /// Resets per-run state and reloads saved data. Profile is loaded first because the volumes,
    /// road colour and random-road choice below are read from it.
    /// </summary>
    public void Init()
    {
        Debug.Log("Battle Manager Init");
        Profile.Instance.Load();
        DataManager.s_Instance.Init();
        SaveMe.Index = 1;
        playerInfo.Init();

        // Volumes are copied straight into the fields, so the loaded values are not saved back.
        m_ValueMusic = Profile.Instance.ValueMusic;
        m_ValueSound = Profile.Instance.ValueSound;
        // Through the property, this also resets Time.timeScale to 1.
        IsPause = false;

        // Starting speed for each run, which SetSpeedLevelGame raises from here.
        s_GlobalSpeed = 7;

        CountSpeedLevel = 0;
        SpeedEnemyPlus = 0.0f;
        speedFarPlus = 0.0f;
        UpgradeUpdate();
        CurrentCarColor = (CarColorEnum)CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].currentColor;
        CurrentRoadColor = (RoadEnum)Profile.Instance.CurrentRoadColor;
        int exp = (int)Instance.playerInfo.experience;
        int levelTmp = Instance.getPlayerLvlbyExp(exp);
        // With random roads on, players below level 20 get one of roads 0 to 6 and others one of 0
        // to 10, because the integer Random.Range excludes its upper bound.
        if (Profile.Instance.RandomRoad)
        {
            if(levelTmp < 20)
                CurrentRoadColor = (RoadEnum)UnityEngine.Random.Range(0, 7);
            else
                CurrentRoadColor = (RoadEnum)UnityEngine.Random.Range(0, 11);

        }
        if (QuadBackground.s_Instance)
        {
            QuadBackground.s_Instance.Init();
        }
        // Logs the chosen road, then logs the car colour under the mode name together with the
        // player level.
        GoogleAnalyticsControl.instance.LogEvent(TypeAnalyticsEvent.RoadPlay, CurrentRoadColor.ToString(),string.Empty,0);
        if (WorldBoss)
        {
            GoogleAnalyticsControl.instance.LogEvent(TypeAnalyticsEvent.CarPlay, "World Boss", CurrentCarColor.ToString(),Instance.GetPlayerLevel());
        }
        else
        {
            GoogleAnalyticsControl.instance.LogEvent(TypeAnalyticsEvent.CarPlay, "Endless Game", CurrentCarColor.ToString(),Instance.GetPlayerLevel());
        }
            
    }

    private int mPlayerUpgradeLevel = 1;
    public CarUpgradeInfo upgradeInfo;
    public int GetPlayerUpgradeLevel()
    {
        return mPlayerUpgradeLevel;
    }
    /// <summary>
    /// Reads the current car model's upgrade record and turns each of its four upgrade levels into
    /// weapon stats on playerInfo.
    /// </summary>
    public void UpgradeUpdate()
    {
        upgradeInfo = CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel];
        playerInfo.upgradeWeaponsInfo[WeaponEnum.Main] = DataManager.s_Instance.GetUpgradeInfoValue(WeaponEnum.Main, upgradeInfo.main);
        playerInfo.upgradeWeaponsInfo[WeaponEnum.Side] = DataManager.s_Instance.GetUpgradeInfoValue(WeaponEnum.Side, upgradeInfo.side);
        playerInfo.upgradeWeaponsInfo[WeaponEnum.Armor] = DataManager.s_Instance.GetUpgradeInfoValue(WeaponEnum.Armor, upgradeInfo.armor);
        playerInfo.upgradeWeaponsInfo[WeaponEnum.Turret] = DataManager.s_Instance.GetUpgradeInfoValue(WeaponEnum.Turret, upgradeInfo.special);

        // A single number for the car's overall upgrade: for example, levels 2, 1, 3 and 0 give 6.
        mPlayerUpgradeLevel = upgradeInfo.main + upgradeInfo.side + upgradeInfo.armor + upgradeInfo.special;

        //Item
        playerInfo.upgradeItemsInfo = new Dictionary<ItemEnum, UpgradeItemInfo>();
        // The item dictionary is rebuilt from scratch on each call, so Add never meets an existing
        // key. The loop covers six items, indexing ItemEnum and Profile.KEY_ITEM_NAME in step, and
        // levels above 10 are looked up as 10.
        for (int i = 0; i < 6; i++)
        {
            int level = playerInfo.levelItems[(ItemEnum)i];
            if (level >= 10)
            {
                level = 10;
            }
            playerInfo.upgradeItemsInfo.Add((ItemEnum)i, DataManager.s_Instance.GetObjectUpgradeItem(Profile.KEY_ITEM_NAME[i], level));
        }
    }

    /// <summary>
    /// Same lookup as the item part of UpgradeUpdate but one level higher, giving each item's
    /// next-upgrade stats. Level 9 reads 10, and an item already at 10 reads 10 again.
    /// </summary>
    public Dictionary<ItemEnum, UpgradeItemInfo> GetListItemNext()
    {
        Dictionary<ItemEnum, UpgradeItemInfo> tmp = new Dictionary<ItemEnum, UpgradeItemInfo>();
        for (int i = 0; i < 6; i++)
        {
            int level = playerInfo.levelItems[(ItemEnum)i] + 1;

            if (level >= 10)
            {
                level = 10;
            }
            tmp.Add((ItemEnum)i, DataManager.s_Instance.GetObjectUpgradeItem(Profile.KEY_ITEM_NAME[i], level));
        }

        return tmp;
    }

    /// <summary>
    /// Empties the object pools, then restarts enemy spawning.
    /// </summary>
    public void ResetAll() {
        PoolManager.Instance.ResetAll();
        EnemyGenerator.Instance.RestartAll();
    }

    /// <summary>
    /// Called with no argument, restores the normal ratio of 1.
    /// </summary>
    public void SetGlobalSpeedRatio(float value = 1)
    {
        s_GlobalSpeedRatio = value;
    }

    /// <summary>
    /// Raises the run's speed by one level, playing the speed-up sound first even when already at
    /// the cap. Each level adds 0.3 to the base of 7 and 0.1 to speedFarPlus: level 1 gives 7.3,
    /// and level 13 gives 10.9 and 1.3.
    /// </summary>
    public void SetSpeedLevelGame()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.SpeedUp);
        if (CountSpeedLevel < 0)
            CountSpeedLevel = 0;

        // Past level 12 the counter is pinned at 13 and the speeds are left as they are, so 13 is
        // the top level.
        if (CountSpeedLevel > 12)
        {
            CountSpeedLevel = 13;
            return;
        }
        CountSpeedLevel++;
        speedFarPlus = 0.1f * CountSpeedLevel;
        s_GlobalSpeed = 7.0f + CountSpeedLevel * 0.3f;
    }

    public void SetSpeedEnemies()
    {

        // The enemy speed bonus stops growing once it reaches 0.6f*6 (3.6). Each allowed call adds
        // 0.6 and then calls EnemyGenerator.UpSpeedInitEnemies.
        if (SpeedEnemyPlus >= 0.6f*6)
        {
            return;
        }
        SpeedEnemyPlus += 0.6f;
        EnemyGenerator.Instance.UpSpeedInitEnemies();

    }

}
