/*
 * Keeps the player's saved progress in one lazily created shared instance. Load reads currencies,
 * scores, settings and item levels from PlayerPrefs or ObscuredPrefs into properties, each with a
 * fallback default. It also fills the static car tables on CarModel. The car upgrade, colour
 * unlock and effect unlock tables each start from built-in defaults; on first run those defaults
 * are written out as JSON, and otherwise they are merged with the stored JSON. The Save methods
 * write single values or those JSON tables back, and of the single-value savers only
 * SaveExperience also updates its property. Load must run before any property is read, since the
 * singleton's constructor sets none of them.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class Profile 
{
    /// <summary>
    /// Backing field for the lazily created singleton; nothing in this class resets it, so one
    /// instance serves every caller.
    /// </summary>
    private static Profile m_Instance;
    public static Profile Instance
    {
        get
        {
            // Created on first access without calling Load, so callers must still call Load to
            // populate the properties.
            if (m_Instance == null)
            {
                m_Instance = new Profile();
            }
            return m_Instance;
        }
    }
    /// <summary>
    /// Storage keys for item levels, in the same order InitItemsLevel maps them to ItemEnum: index
    /// 0 is Boost through index 5 DoubleCoin. The first five strings equal the KEY_*_LEVEL
    /// constants below, so both name the same stored values.
    /// </summary>
    public static string[] KEY_ITEM_NAME = {"Boost", "Magnet" ,"Hp" , "Mulfactor" , "DoubleShoot" , "DoubleCoin" };
    public static string Color3 = "#68E800FF";
    public static string Color2 = "#E88100FF";
    public static string Color1 = "#D50000FF";
    public static string MyColor = "#FFFFFF00";
    //excute playerprefs
    public const string KEY_LAUNCHED_GAME = "LaunchedGame";
    public const string KEY_PLAYERNAME = "PlayerName";
    public const string KEY_SCORE = "Score";
    public const string KEY_HIGHSCORE = "HighScore";
    public const string KEY_HIGHSCOREWEEKLY = "HighscoreWeekly";
    public const string KEY_HIGHSCOREDAILY = "ScoreDaily";
    public const string KEY_EVENTSCORE = "EventScore";
    public const string KEY_CURRENTREWARD = "CurrentReward";
    public const string KEY_REWARDMESS1 = "RewardMess1_";
    public const string KEY_REWARDMESS2 = "RewardMess2_";
    public const string KEY_EXPERIENCE = "EXP_Value";
    public const string KEY_COIN = "Coin";
    public const string KEY_GEM = "Gem";
    public const string KEY_KEY = "Key";
    public const string KEY_NETWORTH = "Networth";
    
    public const string KEY_ENERGY = "Energy";

    public const string KEY_REMOVED_ADS = "RemovedAds";

    public const string KEY_SOUND_SETTING = "SoundSetting";
    public const string KEY_MUSIC_SETTING = "MusicSetting";

    /// <summary>
    /// These per-weapon level keys are read through PlayerPrefs only when no car upgrade JSON is
    /// stored yet; see GetCarUpgradeInfo.
    /// </summary>
    public const string KEY_MAIN_WEAPON_LEVEL = "MainWeapon";
    public const string KEY_SIDE_WEAPON_LEVEL = "SideWeapon";
    public const string KEY_TURRET_WEAPON_LEVEL = "TurretWeapon";
    public const string KEY_ARMOR_WEAPON_LEVEL = "ArmorWeapon";
    public const string KEY_BOOST_LEVEL = "Boost";
    public const string KEY_MAGNET_LEVEL = "Magnet";
    public const string KEY_HP_LEVEL = "Hp";
    public const string KEY_MULFACTOR_LEVEL = "Mulfactor";
    public const string KEY_DOUBLESHOOT_LEVEL = "DoubleShoot";

    public const string KEY_CURRENT_CAR = "CurrentCar";
    public const string KEY_CURRENT_ROAD = "CurrentRoad";

    public const string KEY_ROAD_RANDOM = "RoadRandom";

    public const string KEY_HIDE_COMPLETED_ACHIVEMENT = "HideCompleted";
    public const string KEY_COUNT_BOSS = "CountBoss";
    public const string KEY_BOSS_LEVEL = "BossLevel";
    public const string KEY_DISTANCE_SHOW_BOSS = "DistanceShowBoss";
   /// <summary>
   /// Item level per ItemEnum, rebuilt from storage by InitItemsLevel on every Load; each level
   /// defaults to 1 when nothing is stored.
   /// </summary>
   public Dictionary<ItemEnum, int> ListLevel;
    public Dictionary<RoadEnum, string> roadNames;
    public Dictionary<CarColorEnum, string> carNames;
    public const string KEY_CAR_COLOR_UNLOCK = "UnlockCarColor";
    public const string KEY_CAR_EFFECT_UNLOCK = "UnlockCarEffect";
    public const string KEY_CAR_UPGRADE_INFO = "CarUpgradeInfo";
    public const string KEY_CURRENT_CAR_MODEL = "CurrentCarModel";
    public float CountBoss { get; set;}
    public int BossLevel { get; set; }
    public float DistanceShowBoss { get; set; }
    public int CustomName { get; set; }
    public bool RandomRoad { get; set; }
    public bool HideCompletedAchivement { get; set; }
    public float ValueSound { get; private set; }
    public float ValueMusic { get; private set; }
    public ObscuredInt netWorth { get; private set; }
    
    /// <summary>
    /// Currency values have private setters and are only assigned in Load, so after SaveCoin or
    /// SaveNetWorth the property shows the new value only once Load runs again.
    /// </summary>
    public ObscuredInt Coin { get; private set; }
    public ObscuredInt Gem { get; private set; }
    public ObscuredInt Key { get; private set; }
    public ObscuredInt Energy { get; private set; }

    public int HighScore { get; private set; }
    public int HighScore_Weekly { get; private set; }
    public int HighScore_Daily { get; private set; }
    public int HighScore_Event { get; private set; }


    public int Experience { get; set; }
    public int CurrentReward { get; set; }
    
    public ObscuredBool IsRemoveAds { get; set; }

    public bool[] IsBuyCarColor { get; private set; }

    public bool IsBuyRedCar { get; private set; }
    public bool IsBuyOrangeCar { get; private set; }
    public bool IsBuyBlueCar { get; private set; }
    public bool IsBuyGreenCar { get; private set; }
    public bool IsBuyPinkCar { get; private set; }
    public bool IsBuyBrownCar { get; private set; }
    public bool IsBuyGrayCar { get; private set; }
    public bool IsBuyPink2Car { get; private set; }
    public bool IsBuySpecialCar1 { get; private set; }
    public bool IsBuySpecialCar2 { get; private set; }
    public bool IsBuyRoadSnow { get; set; }
    public bool IsBuyRoadDark { get; set; }
    public bool IsBuyRoadDesert { get; set; }
    public bool IsBuyRoadSunset { get; set; }
    public bool IsBuyRoadJungle { get; set; }
    public bool IsBuyRoadCity { get; set; }
    public bool IsBuyRoadDefault { get; set; }

    public int CurrentRoadColor { get; private set; }

    /// <summary>
    /// Creates a fresh dictionary on each call, so a level changed in memory but not saved through
    /// SaveObscured is lost on the next Load.
    /// </summary>
    void InitItemsLevel()
    {
        ListLevel = new Dictionary<ItemEnum, int>();
        ListLevel.Clear();
        ListLevel[ItemEnum.Boost] = ObscuredPrefs.GetInt(KEY_ITEM_NAME[0], 1);
        ListLevel[ItemEnum.Magnet] = ObscuredPrefs.GetInt(KEY_ITEM_NAME[1], 1);
        ListLevel[ItemEnum.Hp] = ObscuredPrefs.GetInt(KEY_ITEM_NAME[2], 1);
        ListLevel[ItemEnum.Mulfactor] = ObscuredPrefs.GetInt(KEY_ITEM_NAME[3], 1);
        ListLevel[ItemEnum.DoubleShoot] = ObscuredPrefs.GetInt(KEY_ITEM_NAME[4], 1);
        ListLevel[ItemEnum.DoubleCoin] = ObscuredPrefs.GetInt(KEY_ITEM_NAME[5], 1);
    }

    /// <summary>
    /// Order matters for CarModel: GetCarUpgradeInfo runs first and sets s_CurrentCarModel and the
    /// upgrade table, then GetUnlockColor and GetUnlockEffect rebuild their own tables. Flags
    /// stored as ints count as true only when greater than zero, so 0 or any negative value reads
    /// as false.
    /// </summary>
    public void Load()
    {
        Coin = ObscuredPrefs.GetInt(KEY_COIN, 100);
        netWorth = ObscuredPrefs.GetInt(KEY_NETWORTH, 100);
        Gem = ObscuredPrefs.GetInt(KEY_GEM, 0);
        Key = ObscuredPrefs.GetInt(KEY_KEY, 10);
        Energy = ObscuredPrefs.GetInt(KEY_ENERGY, 5);
        
        Experience = ObscuredPrefs.GetInt(KEY_EXPERIENCE, 0);
        // Each key is read here from one store only, either PlayerPrefs or ObscuredPrefs. Writing
        // it through the matching method (Save for PlayerPrefs, SaveObscured or a named saver for
        // ObscuredPrefs) keeps reads and writes paired.
        CustomName = PlayerPrefs.GetInt(PlayFabsControl.CUSTOM_NAME_KEY, 0);
        CurrentReward = PlayerPrefs.GetInt(KEY_CURRENTREWARD, 0);
        RandomRoad = PlayerPrefs.GetInt(KEY_ROAD_RANDOM, 0) > 0;
        HideCompletedAchivement= PlayerPrefs.GetInt(KEY_HIDE_COMPLETED_ACHIVEMENT, 0) >0 ;
        CountBoss = PlayerPrefs.GetFloat(KEY_COUNT_BOSS, 0);
        // When nothing is stored, DistanceShowBoss falls back to 1500, and the sound and music
        // volumes below fall back to 1.
        DistanceShowBoss = PlayerPrefs.GetFloat(KEY_DISTANCE_SHOW_BOSS, 1500);

        HighScore = ObscuredPrefs.GetInt(KEY_HIGHSCORE, 0);
        HighScore_Weekly = ObscuredPrefs.GetInt(KEY_HIGHSCOREWEEKLY, 0);
        HighScore_Daily = ObscuredPrefs.GetInt(KEY_HIGHSCOREDAILY, 0);
        HighScore_Event = ObscuredPrefs.GetInt(KEY_EVENTSCORE, 0);

        IsRemoveAds = ObscuredPrefs.GetInt(KEY_REMOVED_ADS, 0) > 0;

        ValueSound = PlayerPrefs.GetFloat(KEY_SOUND_SETTING, 1);
        ValueMusic = PlayerPrefs.GetFloat(KEY_MUSIC_SETTING, 1);
        GetCarUpgradeInfo();
        
        InitItemsLevel();

        GetUnlockColor();

        CurrentRoadColor = PlayerPrefs.GetInt(KEY_CURRENT_ROAD, 0);
        GetUnlockEffect();
    }

    /// <summary>
    /// Rebuilds the static colour-unlock flags. Ten colour ids are unlocked by default, then the
    /// saved JSON list is merged in, so stored unlocks are added but defaults can never be removed.
    /// On first run the defaults plus id 0 are saved as the initial list. Every listed id indexes a
    /// 999-slot array, so stored ids must lie in 0 to 998. Example: a stored list of 1 and 777 ends
    /// with slot 777 and the ten default slots true.
    /// </summary>
    private void GetUnlockColor()
    {
        CarModel.s_CarColorUnlock = new bool[999];
        CarModel.s_CarColorUnlock[1] = true;
        CarModel.s_CarColorUnlock[50] = true;
        CarModel.s_CarColorUnlock[100] = true;
        CarModel.s_CarColorUnlock[150] = true;
        CarModel.s_CarColorUnlock[200] = true;
        CarModel.s_CarColorUnlock[300] = true;
        CarModel.s_CarColorUnlock[500] = true;
        CarModel.s_CarColorUnlock[605] = true;
        CarModel.s_CarColorUnlock[710] = true;
        CarModel.s_CarColorUnlock[400] = true;

        if (!ObscuredPrefs.HasKey(KEY_CAR_COLOR_UNLOCK))
        {
            CarModel.carColorJson.unlockColor.Add(0);
            CarModel.carColorJson.unlockColor.Add(1);
            CarModel.carColorJson.unlockColor.Add(50);
            CarModel.carColorJson.unlockColor.Add(100);
            CarModel.carColorJson.unlockColor.Add(150);
            CarModel.carColorJson.unlockColor.Add(200);
            CarModel.carColorJson.unlockColor.Add(300);
            CarModel.carColorJson.unlockColor.Add(500);
            CarModel.carColorJson.unlockColor.Add(605);
            CarModel.carColorJson.unlockColor.Add(710);
            CarModel.carColorJson.unlockColor.Add(400);
            ObscuredPrefs.SetString(KEY_CAR_COLOR_UNLOCK, JsonUtility.ToJson(CarModel.carColorJson));
        }
        else
        {
            CarColorJson carTempJson = JsonUtility.FromJson<CarColorJson>(ObscuredPrefs.GetString(KEY_CAR_COLOR_UNLOCK));
            for (int i = 0; i < carTempJson.unlockColor.Count; i++)
            {
                // Contains keeps the list free of duplicates when Load runs more than once in a
                // session.
                if (!CarModel.carColorJson.unlockColor.Contains(carTempJson.unlockColor[i]))
                    CarModel.carColorJson.unlockColor.Add(carTempJson.unlockColor[i]);
            }
        }
        for (int i = 0; i < CarModel.carColorJson.unlockColor.Count; i++)
        {
            CarModel.s_CarColorUnlock[CarModel.carColorJson.unlockColor[i]] = true;
        }
    }

    /// <summary>
    /// Replaces carColorJson with a list built from the flag array in ascending id order, then
    /// stores it. The flags are the source here, so set a slot in s_CarColorUnlock before calling
    /// this. Example: flags at 1, 50 and 400 give the list 1, 50, 400.
    /// </summary>
    public void SaveUnlockColor()
    {
        CarModel.carColorJson = new CarColorJson();
        for (int i = 0; i < 999; i++)
        {
            if (CarModel.s_CarColorUnlock[i])
            {
                if (!CarModel.carColorJson.unlockColor.Contains(i))
                    CarModel.carColorJson.unlockColor.Add(i);
            }
        }
        ObscuredPrefs.SetString(KEY_CAR_COLOR_UNLOCK, JsonUtility.ToJson(CarModel.carColorJson));
    }

    /// <summary>
    /// Works the opposite way from SaveUnlockColor: it stores whatever list carColorJson holds and
    /// sets the flag for each listed id. It sets no flag to false, so slots already true stay true.
    /// </summary>
    public void RestoreUnlockColor()
    {
        ObscuredPrefs.SetString(KEY_CAR_COLOR_UNLOCK, JsonUtility.ToJson(CarModel.carColorJson));

        for (int i = 0; i < CarModel.carColorJson.unlockColor.Count; i++)
        {
            CarModel.s_CarColorUnlock[CarModel.carColorJson.unlockColor[i]] = true;
        }
    }

    /// <summary>
    /// Builds the 999-entry effect table on s_UserCarJson: every slot starts at 1, and slots 17 to
    /// 20 start at 0. If neither store has the key, these defaults are saved. Otherwise the stored
    /// array is copied over them; entries past slot 998 are ignored, and slots the stored array
    /// lacks keep their default. Slots 0 to 16 are then forced back to 1, so saved data only
    /// affects slot 17 and up. Example: stored slot 5 at 0 and slot 18 at 1 end as 1 and 1.
    /// </summary>
    private void GetUnlockEffect()
    {
        CarModel.s_UserCarJson.unlockEffect = new int[999];
        for (int i = 0; i < 999; i++)
        {
            CarModel.s_UserCarJson.unlockEffect[i] = 1;
        }
        for (int i = 17; i <= 20; i++)
        {
            CarModel.s_UserCarJson.unlockEffect[i] = 0;
        }

        if (!PlayerPrefs.HasKey(KEY_CAR_EFFECT_UNLOCK) && !ObscuredPrefs.HasKey(KEY_CAR_EFFECT_UNLOCK))
        {
            ObscuredPrefs.SetString(KEY_CAR_EFFECT_UNLOCK, JsonUtility.ToJson(CarModel.s_UserCarJson));
        }
        else
        {
            UserCarJson carTempJson = JsonUtility.FromJson<UserCarJson>(ObscuredPrefs.GetString(KEY_CAR_EFFECT_UNLOCK));
            for (int i = 0; i < carTempJson.unlockEffect.Length; i++)
            {
                if (i < CarModel.s_UserCarJson.unlockEffect.Length)
                    CarModel.s_UserCarJson.unlockEffect[i] = carTempJson.unlockEffect[i];
            }
        }

        for (int i = 0; i <= 16; i++)
        {
            CarModel.s_UserCarJson.unlockEffect[i] = 1;
        }
    }

    /// <summary>
    /// Allocates CAR_MODEL_LIMIT fresh entries and gives the first ten the same colour ids
    /// GetUnlockColor unlocks by default, so the limit must be at least 10. With no stored JSON,
    /// car 0 is unlocked and takes its levels and colour from the separate PlayerPrefs keys (main
    /// and armor default 1, side and special 0, colour 1), and the result is saved. Otherwise
    /// stored entries replace defaults index by index: a shorter stored array leaves later cars at
    /// defaults, and a longer one is cut at the limit.
    /// </summary>
    private void GetCarUpgradeInfo()
    {
        CarModel.s_CurrentCarModel = ObscuredPrefs.GetInt(KEY_CURRENT_CAR_MODEL, 0);
        CarModel.carUpgradeInfoJson.upgradeInfo = new CarUpgradeInfo[CarModel.CAR_MODEL_LIMIT];

        for (int i = 0; i < CarModel.carUpgradeInfoJson.upgradeInfo.Length; i++)
        {
            CarModel.carUpgradeInfoJson.upgradeInfo[i] = new CarUpgradeInfo();
        }

        CarModel.carUpgradeInfoJson.upgradeInfo[0].currentColor = 1;
        CarModel.carUpgradeInfoJson.upgradeInfo[1].currentColor = 50;
        CarModel.carUpgradeInfoJson.upgradeInfo[2].currentColor = 100;
        CarModel.carUpgradeInfoJson.upgradeInfo[3].currentColor = 150;
        CarModel.carUpgradeInfoJson.upgradeInfo[4].currentColor = 200;
        CarModel.carUpgradeInfoJson.upgradeInfo[5].currentColor = 300;
        CarModel.carUpgradeInfoJson.upgradeInfo[6].currentColor = 500;
        CarModel.carUpgradeInfoJson.upgradeInfo[7].currentColor = 605;
        CarModel.carUpgradeInfoJson.upgradeInfo[8].currentColor = 710;
        CarModel.carUpgradeInfoJson.upgradeInfo[9].currentColor = 400;

        if (!PlayerPrefs.HasKey(KEY_CAR_UPGRADE_INFO) && !ObscuredPrefs.HasKey(KEY_CAR_UPGRADE_INFO))
        {
            CarModel.carUpgradeInfoJson.upgradeInfo[0].unlock = 1;
            CarModel.carUpgradeInfoJson.upgradeInfo[0].main = PlayerPrefs.GetInt(KEY_MAIN_WEAPON_LEVEL, 1);
            CarModel.carUpgradeInfoJson.upgradeInfo[0].side = PlayerPrefs.GetInt(KEY_SIDE_WEAPON_LEVEL, 0);
            CarModel.carUpgradeInfoJson.upgradeInfo[0].armor = PlayerPrefs.GetInt(KEY_ARMOR_WEAPON_LEVEL, 1);
            CarModel.carUpgradeInfoJson.upgradeInfo[0].special = PlayerPrefs.GetInt(KEY_TURRET_WEAPON_LEVEL, 0);
            CarModel.carUpgradeInfoJson.upgradeInfo[0].currentColor = PlayerPrefs.GetInt(KEY_CURRENT_CAR, 1);
            ObscuredPrefs.SetString(KEY_CAR_UPGRADE_INFO, JsonUtility.ToJson(CarModel.carUpgradeInfoJson));
        }
        else
        {
            CarUpgradeInfoJson carTempJson = JsonUtility.FromJson<CarUpgradeInfoJson>(ObscuredPrefs.GetString(KEY_CAR_UPGRADE_INFO));
            for (int i = 0; i < carTempJson.upgradeInfo.Length; i++)
            {
                if (i < CarModel.carUpgradeInfoJson.upgradeInfo.Length)
                    CarModel.carUpgradeInfoJson.upgradeInfo[i] = carTempJson.upgradeInfo[i];
            }
        }
        
    }

    /// <summary>
    /// Writes the whole upgrade table; edits made in CarModel.carUpgradeInfoJson persist only if
    /// this is called.
    /// </summary>
    public void SaveCarUpgradeInfo()
    {
        ObscuredPrefs.SetString(KEY_CAR_UPGRADE_INFO, JsonUtility.ToJson(CarModel.carUpgradeInfoJson));
    }

    public void SaveCarCurrent()
    {
        ObscuredPrefs.SetInt(KEY_CURRENT_CAR_MODEL, CarModel.s_CurrentCarModel);
    }

    public void SaveUserCar()
    {
        ObscuredPrefs.SetString(KEY_CAR_EFFECT_UNLOCK, JsonUtility.ToJson(CarModel.s_UserCarJson));
    }
    /// <summary>
    /// Stores the value locally first, so it persists even when no PlayFabsControl instance exists
    /// or its isCheater check returns true. Only when neither of those stops it is the value also
    /// submitted through SubmitStatic under NETWORTH_KEY. The netWorth property is not changed
    /// here.
    /// </summary>
    public void SaveNetWorth(int networth)
    {
        
        ObscuredPrefs.SetInt(KEY_NETWORTH, networth);

        if (PlayFabsControl.s_Instance)
        {
            if (PlayFabsControl.s_Instance.isCheater()) return;
            PlayFabsControl.s_Instance.SubmitStatic(PlayFabsControl.NETWORTH_KEY, networth, null);
        }
    }

    /// <summary>
    /// Writes storage only; the Coin property keeps its old value until the next Load.
    /// </summary>
    public void SaveCoin(int coin)
    {
        
        ObscuredPrefs.SetInt(KEY_COIN, coin); 
    }

    /// <summary>
    /// Use this for keys that Load reads through ObscuredPrefs, such as the item levels; the Save
    /// overloads write plain PlayerPrefs instead.
    /// </summary>
    public void SaveObscured(string key, int value)
    {
        ObscuredPrefs.SetInt(key, value);
    }

    /// <summary>
    /// Plain PlayerPrefs writes, matching keys Load reads with PlayerPrefs such as KEY_ROAD_RANDOM
    /// or the sound setting; none of these updates a property.
    /// </summary>
    public void Save(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public void Save(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public void Save(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    /// <summary>
    /// Unlike the other single-value savers, this keeps the Experience property in step with
    /// storage.
    /// </summary>
    public void SaveExperience(int ValueIn)
    {
        ObscuredPrefs.SetInt(KEY_EXPERIENCE, ValueIn);
        Experience = ValueIn;
    }
}
