/*
 * Keeps one persistent DataManager that holds game tables and player settings for other scripts.
 * Awake keeps the first instance across scene loads, destroys later copies, and restores the drone
 * selection and boss levels from PlayerPrefs. Init parses the UpgradeItem, Enemies, UpgradeInfo
 * and DroneData text resources into gameData and two name-keyed dictionaries, which the getters
 * then index by enum value or level, returning null for levels out of range. Drone levels, boss
 * progress and bundle purchase counts live in PlayerPrefs, while booster counts, special pack
 * flags and event flags go through ObscuredPrefs.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;




public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and read by other scripts; AddBundlePack also goes through it rather
    /// than through this.
    /// </summary>
    public static DataManager s_Instance;

    /// <summary>
    /// The drone selection keys used in LoadLocalUserData and SaveLocalUserData are this text
    /// followed by Left or Right.
    /// </summary>
    public const string KEY_INDEX_CURRENT_DRONE = "IndexCurrentDrone";
    /// <summary>
    /// PlayerPrefs key under which the whole BossStatus is stored as JsonUtility JSON; GoNextBoss,
    /// SaveBossStatus and LoadLocalUserData all use it.
    /// </summary>
    public const string KEY_BOSS_STATUS = "BossStatus";
    //User data

    public GameData gameData;
    /// <summary>
    /// Starts from serialized defaults; LoadLocalUserData overwrites only each boss's currentLevel
    /// from the saved copy, matched by type.
    /// </summary>
    public BossStatus bossStatus;
    /// <summary>
    /// LoadLocalUserData replaces currentDrone with a two-slot array: slot 0 comes from the Left
    /// key and slot 1 from the Right key.
    /// </summary>
    public LocalUserData localUserData;

    //Local data
    public BoosterInfo[] boostersInfo;

    /// <summary>
    /// Filled by LoadUpgradeItemInfo and keyed by item Name, with one entry per level in file
    /// order; it stays null if the resource has no UpgradeItem field.
    /// </summary>
    private Dictionary<string, List<UpgradeItemInfo>> m_DicUpgradeItemInfo;
    /// <summary>
    /// Drone levels keyed by drone name, filled by LoadDroneData alongside gameData.droneData.
    /// </summary>
    private Dictionary<string, List<Drone>> mDicDroneInfo;

    private void Awake()
    {
        // A later copy finds s_Instance already set and destroys its own object, so stored data is
        // loaded by only one instance.
        if (s_Instance == null)
        {
            s_Instance = this;
            DontDestroyOnLoad(this);

            LoadLocalUserData();
        }
        else if (s_Instance != this)
        {
            Destroy(gameObject);
            return;
        }
    }

    public int GetCurrentDrone(DroneSide nav)
    {
        // The DroneSide value is the slot index, so it must be 0 or 1 to fit the array that
        // LoadLocalUserData creates.
        return localUserData.currentDrone[(int)nav];
    }

    public void SetCurrentDrone(DroneSide nav, int value)
    {
        // Changes memory only; SaveLocalUserData writes both slots to PlayerPrefs.
        localUserData.currentDrone[(int)nav] = value;
    }

    public string GetPrefsKeyByIndex(int indexCurrent, DroneSide nav)
    {
        // Needs droneData filled by LoadDroneData. The key is the drone's name with the side
        // appended, so a drone named N on the left uses the key NLeft; any side other than Left
        // maps to Right.
        string result = gameData.droneData[indexCurrent].name;

        if (nav == DroneSide.Left)
        {
            result += "Left";
        }
        else
        {
            result += "Right";
        }

        return result;
    }

    public int GetDroneLevelByIndex(int indexCurrent, DroneSide nav)
    {
        string keyPrefs = GetPrefsKeyByIndex(indexCurrent, nav);
        // A drone level that was never saved reads as 0.
        return PlayerPrefs.GetInt(keyPrefs, 0);
    }

    public void SaveDroneLevel(int indexCurrent, DroneSide nav, int value)
    {
        string keyPrefs = GetPrefsKeyByIndex(indexCurrent, nav);
        PlayerPrefs.SetInt(keyPrefs, value);
    }

    /// <summary>
    /// Picks the boss from the stored rotation, with two level-based overrides. At user level 45 or
    /// more, a rotation value of 0 becomes 3 (Boss4). At 60 or more, a value of 1 becomes 4
    /// (Boss5), but only when the Boss5 asset bundle is loaded. Example: level 50 with currentBoss
    /// 0 returns 3. Only currentBossType is changed; currentBoss keeps its rotation value, so
    /// GoNextBoss still advances from that value.
    /// </summary>
    public int GetCurrentBossByUserLevel(int userLevel)
    {
        int currentBoss = bossStatus.currentBoss;

        if (userLevel >= 45 && currentBoss == 0)
        {
            currentBoss = 3;
        }

        if (userLevel >= 60 && currentBoss == 1)
        {
            // GetHashCode on an int-based enum gives its integer value, which is used here as the
            // index into assetBundleInGame.
            if (SingletonTemplate<AssetBundleManager>.Instance.assetBundleInGame[AssetBundleType.Boss5.GetHashCode()].assetBundle != null)
            {
                currentBoss = 4;
            }
        }

        bossStatus.currentBossType = (BossType)currentBoss;

        return currentBoss;
    }


    public int GetCurrentBossLevel()
    {
        // Reads currentBossType, which GetCurrentBossByUserLevel or GoNextBoss set; without either
        // call, the serialized value is used.
        int bossLevel = (int)bossStatus.currentBossType;
        return bossStatus.bossInfo[bossLevel].currentLevel;
    }

    /// <summary>
    /// Raises the level of the boss in currentBossType, capped at 4, then moves the rotation to the
    /// next of the first four bosses and saves the whole status. Example: currentBoss 3 becomes 0.
    /// This rotation never reaches Boss5 (index 4); only GetCurrentBossByUserLevel selects it.
    /// </summary>
    public void GoNextBoss()
    {
        int currentBoss = (int)bossStatus.currentBossType;
        bossStatus.bossInfo[currentBoss].currentLevel++;
        if (bossStatus.bossInfo[currentBoss].currentLevel > 4)
        {
            bossStatus.bossInfo[currentBoss].currentLevel = 4;
        }
        bossStatus.currentBoss = (bossStatus.currentBoss + 1) % 4;
        bossStatus.currentBossType = (BossType)bossStatus.currentBoss;
        // Saved at once, so progress persists without a separate SaveBossStatus call.
        PlayerPrefs.SetString(KEY_BOSS_STATUS, JsonUtility.ToJson(bossStatus));
    }

    /// <summary>
    /// Called from Awake. Drone selection slots default to 0 when their keys are missing.
    /// </summary>
    private void LoadLocalUserData()
    {
        localUserData.currentDrone = new int[2];
        localUserData.currentDrone[0] = PlayerPrefs.GetInt("IndexCurrentDroneLeft", 0);
        localUserData.currentDrone[1] = PlayerPrefs.GetInt("IndexCurrentDroneRight", 0);

        if (!PlayerPrefs.HasKey(KEY_BOSS_STATUS))
        {
            // On first run, stores the serialized defaults so the key exists from then on.
            PlayerPrefs.SetString(KEY_BOSS_STATUS, JsonUtility.ToJson(bossStatus));
        }
        else
        {
            BossStatus temp = JsonUtility.FromJson<BossStatus>(PlayerPrefs.GetString(KEY_BOSS_STATUS));
            // Merges by boss type rather than by position, so a reordered serialized array still
            // picks up saved levels. Saved types with no matching entry are ignored, and entries
            // with no saved match keep their default level.
            for (int i = 0; i < temp.bossInfo.Length; i++)
            {
                for (int j = 0; j < bossStatus.bossInfo.Length; j++)
                {
                    if (temp.bossInfo[i].type == bossStatus.bossInfo[j].type)
                    {
                        bossStatus.bossInfo[j].currentLevel = temp.bossInfo[i].currentLevel;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes only the drone selection; boss progress is saved by SaveBossStatus and GoNextBoss.
    /// </summary>
    public void SaveLocalUserData()
    {
        PlayerPrefs.SetInt("IndexCurrentDroneLeft", localUserData.currentDrone[0]);
        PlayerPrefs.SetInt("IndexCurrentDroneRight", localUserData.currentDrone[1]);
    }

    public void SaveBossStatus()
    {
        PlayerPrefs.SetString(KEY_BOSS_STATUS, JsonUtility.ToJson(bossStatus));
    }

    public Weapon GetUpgradeInfoValue(WeaponEnum type, int level)
    {
        // Levels outside 1 to 10 return null. The level itself is the array index, so each
        // weapon's level array needs an entry at index 10 for level 10 to be read.
        if (level <= 0 || level > 10)
        {
            return null;
        }

        return gameData.vehicleLevelData[(int)type].level[level];
    }



    #region upgrade item



    /// <summary>
    /// Parses four text resources into memory. LoadUpgradeInfo does not create vehicleLevelData; it
    /// writes into the serialized array, which must already hold an entry for each JSON item and a
    /// level slot for each data row. Repeated calls rebuild the tables and create new dictionaries.
    /// </summary>
    public void Init()
    {
        LoadUpgradeItemInfo();
        LoadEnemiesInfo();
        LoadUpgradeInfo();
        LoadDroneData();
    }

    private void LoadUpgradeItemInfo()
    {
        // Resources.Load returns null for a missing asset; targetFile would then be null, and
        // reading its text throws.
        TextAsset targetFile = Resources.Load("UpgradeItem") as TextAsset;
        JSONObject createdObj = new JSONObject(targetFile.text);
        JSONObject createdField = createdObj.GetField("UpgradeItem");
        // Skips all parsing when the UpgradeItem field is absent, leaving the dictionary as it
        // was.
        if (createdField)
        {
            m_DicUpgradeItemInfo = new Dictionary<string, List<UpgradeItemInfo>>();
            for (int i = 0; i < createdField.Count; i++)
            {
                string namedUpgrade = createdField[i].GetField("Name").str;
                string title = createdField[i].GetField("Title").str;
                string des = createdField[i].GetField("Description").str;
                // The file stores line breaks as a backslash followed by n; these become real
                // newline characters here.
                string varDesc = des.Replace(@"\n", "\n");

                JSONObject createdField1 = createdField.list[i].GetField("Data");
                List<UpgradeItemInfo> lstUpgradeItem = new List<UpgradeItemInfo>();

                // Each Data row becomes one level entry carrying the item's shared name, title and
                // description. GetObjectUpgradeItem reads entries by position, so rows must be in
                // level order starting at level 1.
                for (int j = 0; j < createdField1.Count; j++)
                {
                    UpgradeItemInfo ueInfo = new UpgradeItemInfo();
                    ueInfo.Title = title;
                    ueInfo.Name = namedUpgrade;
                    ueInfo.Description = varDesc;
                    ueInfo.Level = (int)(createdField1[j].GetField("Level").i);
                    ueInfo.Duration = createdField1[j].GetField("Duration").f;
                    ueInfo.Price = (int)(createdField1[j].GetField("Price").i);
                    lstUpgradeItem.Add(ueInfo);
                }

                // Add throws ArgumentException if two items share a Name.
                m_DicUpgradeItemInfo.Add(namedUpgrade, lstUpgradeItem);
            }
        }
    }

    /// <summary>
    /// Logs the level and price of each Mulfactor entry; the indexer throws KeyNotFoundException if
    /// that key is missing.
    /// </summary>
    private void PrintResult()
    {
        List<UpgradeItemInfo> listInfoItem = new List<UpgradeItemInfo>();
        listInfoItem = m_DicUpgradeItemInfo["Mulfactor"];
        foreach (UpgradeItemInfo itemInfo in listInfoItem)
        {
            Debug.Log(itemInfo.Level + " - " + itemInfo.Price);
        }
    }

    /// <summary>
    /// Scans the dictionary for the key instead of indexing it. Returns null for an unknown key, a
    /// null list, or a level outside 1 to 10. Level 3 reads list index 2; a list shorter than the
    /// level throws ArgumentOutOfRangeException.
    /// </summary>
    public UpgradeItemInfo GetObjectUpgradeItem(string key, int level)
    {
        if (level <= 0 || level > 10)
        {
            return null;
        }

        if (m_DicUpgradeItemInfo != null)
        {
            foreach (KeyValuePair<string, List<UpgradeItemInfo>> valuePair in m_DicUpgradeItemInfo)
            {
                if (valuePair.Key == key)
                {
                    if (valuePair.Value != null)
                    {
                        return valuePair.Value[level - 1];
                    }
                }
            }
        }
        return null;
    }
    #endregion upgrade item

    //Upgrade enemies
    public EnemyInfo GetEnemyInfoValue(EnemyType type, int level)
    {
        // Needs an enemyData entry at the type's integer value. Levels are 1-based: level 1 reads
        // index 0, and any level above the row count returns null.
        EnemyData enemyData = gameData.enemyData[(int)type];
        if (level <= 0 || level > enemyData.level.Length)
        {
            return null;
        }

        return enemyData.level[level - 1];
    }

    private void LoadEnemiesInfo()
    {
        TextAsset targetFile = Resources.Load("Enemies") as TextAsset;
        JSONObject createdObj = new JSONObject(targetFile.text);
        JSONObject createdField = createdObj.GetField("Enemies");
        if (createdField)
        {
            // Rebuilt from scratch. Each enemy's type is its position in the file, so the file
            // order has to follow EnemyType.
            gameData.enemyData = new EnemyData[createdField.Count];
            for (int i = 0; i < createdField.Count; i++)
            {
                string name = createdField[i].GetField("Name").str;
                gameData.enemyData[i] = new EnemyData();
                gameData.enemyData[i].name = name;
                gameData.enemyData[i].type = (EnemyType)i;

                //Data
                JSONObject createdField1 = createdField.list[i].GetField("Data");
                List<EnemyInfo> lstEnemyInfo = new List<EnemyInfo>();
                // Sized from the Data row count; row j is stored as level j+1.
                gameData.enemyData[i].level = new EnemyInfo[createdField1.Count];
                for (int j = 0; j < createdField1.Count; j++)
                {
                    EnemyInfo ueInfo = new EnemyInfo();

                    ueInfo.Damage = (int)(createdField1[j].GetField("Damage").i);
                    ueInfo.Health = (int)(createdField1[j].GetField("Health").i);
                    ueInfo.Point = (int)(createdField1[j].GetField("Point").i);
                    lstEnemyInfo.Add(ueInfo);

                    gameData.enemyData[i].level[j] = ueInfo;
                }
            }
        }
    }

    private void LoadUpgradeInfo()
    {
        TextAsset targetFile = Resources.Load("UpgradeInfo") as TextAsset;
        JSONObject createdObj = new JSONObject(targetFile.text);
        JSONObject createdField = createdObj.GetField("UpgradeInfo");
        if (createdField)
        {
            // Item i updates vehicleLevelData[i] and row j updates level[j], both by position. The
            // Level value is kept only on the UpgradeInfo object.
            for (int i = 0; i < createdField.Count; i++)
            {
                string name = createdField[i].GetField("Name").str;
                string description = createdField[i].GetField("Description").str;

                //Data
                JSONObject createdField1 = createdField.list[i].GetField("Data");
                List<UpgradeInfo> lstUpgradeInfo = new List<UpgradeInfo>();
                for (int j = 0; j < createdField1.Count; j++)
                {
                    UpgradeInfo ueInfo = new UpgradeInfo();
                    ueInfo.Name = name;
                    ueInfo.Description = description;
                    ueInfo.Level = (int)(createdField1[j].GetField("Level").i);
                    // Damage comes from the key spelled Damge, so resource rows must use that
                    // exact key.
                    ueInfo.Damage = (int)(createdField1[j].GetField("Damge").i);
                    ueInfo.UpgradeCoin = (int)(createdField1[j].GetField("UpgradeCoin").i);

                    lstUpgradeInfo.Add(ueInfo);
                    //Update to local data
                    gameData.vehicleLevelData[i].level[j].upgradeCoin = ueInfo.UpgradeCoin;
                    gameData.vehicleLevelData[i].level[j].damage = ueInfo.Damage;

                }

                //Update to local data
                gameData.vehicleLevelData[i].description = description;
            }
        }
    }
    /// <summary>
    /// Builds droneData by position, so each drone's type is its index in the file. Index and
    /// SpeedShoot are read once per drone and copied into every level row, while Level, Damage and
    /// Price come from each row.
    /// </summary>
    private void LoadDroneData()
    {
        TextAsset targetFile = Resources.Load("DroneData") as TextAsset;
        JSONObject createdObj = new JSONObject(targetFile.text);
        JSONObject createdField = createdObj.GetField("DroneData");
        if (createdField)
        {
            mDicDroneInfo = new Dictionary<string, List<Drone>>();

            // Replaces the whole array; GetPrefsKeyByIndex reads drone names from it.
            gameData.droneData = new DroneData[createdField.Count];
            for (int i = 0; i < createdField.Count; i++)
            {
                string name = createdField[i].GetField("Name").str;
                string description = createdField[i].GetField("Description").str;
                int index = (int)(createdField[i].GetField("Index").i);
                float speedShoot = (float)(createdField[i].GetField("SpeedShoot").f);

                //Data
                JSONObject createdField1 = createdField.list[i].GetField("Data");
                gameData.droneData[i] = new DroneData();
                gameData.droneData[i].name = name;
                gameData.droneData[i].type = (DroneType)i;
                gameData.droneData[i].level = new Drone[createdField1.Count];
                gameData.droneData[i].description = description;
                List<Drone> lstInfo = new List<Drone>();
                for (int j = 0; j < createdField1.Count; j++)
                {
                    Drone drone = new Drone();
                    drone.index = index;
                    drone.level = (int)(createdField1[j].GetField("Level").i);
                    drone.damage = (int)(createdField1[j].GetField("Damage").i);
                    drone.speedShoot = speedShoot;
                    drone.price = (int)(createdField1[j].GetField("Price").i);

                    lstInfo.Add(drone);

                    gameData.droneData[i].level[j] = drone;
                }

                // Add throws ArgumentException if two drones share a name.
                mDicDroneInfo.Add(name, lstInfo);
            }
        }
    }

    /// <summary>
    /// Zero-based, unlike GetEnemyInfoValue: level 0 reads the first row, and any level equal to or
    /// past the row count returns null.
    /// </summary>
    public Drone GetDroneData(DroneType type, int level)
    {
        DroneData enemyData = gameData.droneData[(int)type];
        if (level >= enemyData.level.Length)
        {
            return null;
        }

        return enemyData.level[level];
    }

    /// <summary>
    /// Same lookup as above, taking the drone type as a plain integer.
    /// </summary>
    public Drone GetDroneData(int type, int level)
    {
        DroneData enemyData = gameData.droneData[(int)type];
        if (level >= enemyData.level.Length)
        {
            return null;
        }

        return enemyData.level[level];
    }

    #region LOCAL_DATA

    /// <summary>
    /// Returns the first inspector-configured entry of the given type, or null when none matches.
    /// </summary>
    public BoosterInfo GetBoosterInfo(BoosterType _boosterType)
    {
        foreach (BoosterInfo boosterInfo in boostersInfo)
        {
            if (boosterInfo.boosterType == _boosterType)
                return boosterInfo;
        }
        return null;
    }



    /// <summary>
    /// Counts purchases of a bundle under the caller's key in PlayerPrefs, starting from 0.
    /// </summary>
    public void AddDataBundlePackBuy(string keyData)
    {
        PlayerPrefs.SetInt(keyData, PlayerPrefs.GetInt(keyData, 0) + 1);
    }

    public int GetDatabundlePackBuy(string keyData)
    {
        return PlayerPrefs.GetInt(keyData, 0);
    }

    /// <summary>
    /// Overwrites the count with amount instead of adding to it.
    /// </summary>
    public void RestoreDataBundlePackBuy(string keyData, int amount)
    {
        PlayerPrefs.SetInt(keyData, amount);
    }


    public void SetAmountBooster(BoosterType _boosterType, int _amount)
    {
        // The key is NumberBooster followed by the enum member name; Shield, for example, gives
        // NumberBoosterShield.
        ObscuredString key = $"NumberBooster{_boosterType}";
        ObscuredPrefs.SetInt(key, _amount);
    }
    public ObscuredInt GetAmountBooster(BoosterType _boosterType)
    {
        ObscuredString key = $"NumberBooster{_boosterType}";
        return ObscuredPrefs.GetInt(key);
    }
    public ObscuredInt GetAmountBoosterChosen(BoosterType _boosterType)
    {
        // Uses its own NumberBoosterChosen prefix, so the chosen count and the owned count are
        // stored separately.
        ObscuredString key = $"NumberBoosterChosen{_boosterType}";
        ObscuredInt abcd = ObscuredPrefs.GetInt(key);
        return abcd;
    }
    public void SetAmountBoosterChosen(BoosterType _boosterType, int _amount)
    {
        ObscuredString key = $"NumberBoosterChosen{_boosterType}";
        ObscuredPrefs.SetInt(key, _amount);
    }

    /// <summary>
    /// Adds valueAdd to the owned count of the booster that matches the pack type, by reading,
    /// adding and writing. Pack types without a case change nothing.
    /// </summary>
    public void AddBundlePack(TypeBundlePack typebundle, int valueAdd)
    {
        switch (typebundle)
        {
            case TypeBundlePack.BooterMultiphyPoint:
                s_Instance.SetAmountBooster(BoosterType.MultiphyPoint, s_Instance.GetAmountBooster(BoosterType.MultiphyPoint) + valueAdd);
                break;
            case TypeBundlePack.BooterRecoverFullHP:
                s_Instance.SetAmountBooster(BoosterType.RecoverFullHP, s_Instance.GetAmountBooster(BoosterType.RecoverFullHP) + valueAdd);
                break;
            case TypeBundlePack.BooterShield:
                s_Instance.SetAmountBooster(BoosterType.Shield, s_Instance.GetAmountBooster(BoosterType.Shield) + valueAdd);
                break;
            case TypeBundlePack.BooterSuperWeapon:
                s_Instance.SetAmountBooster(BoosterType.SuperWeapon, s_Instance.GetAmountBooster(BoosterType.SuperWeapon) + valueAdd);
                break;
            case TypeBundlePack.BooterX2Drones:
                s_Instance.SetAmountBooster(BoosterType.X2Drones, s_Instance.GetAmountBooster(BoosterType.X2Drones) + valueAdd);
                break;
            case TypeBundlePack.BooterX2Stats:
                s_Instance.SetAmountBooster(BoosterType.X2Stats, s_Instance.GetAmountBooster(BoosterType.X2Stats) + valueAdd);
                break;
        }
    }

    /// <summary>
    /// Acts only the first time: when the event value is non-zero and IsSetRoadFist is not yet
    /// stored, it sets the flag, switches the current road to Noel, saves it and turns random road
    /// off, then returns true. Every later call returns false.
    /// </summary>
    public bool IsFistRoad_EventChristmas()
    {
        if (PlayFabsControl.s_Instance.eventXmas != 0 && !ObscuredPrefs.GetBool("IsSetRoadFist", false))
        {
            ObscuredPrefs.SetBool("IsSetRoadFist", true);
            BattleManager.Instance.CurrentRoadColor = RoadEnum.Noel;
            Profile.Instance.Save("CurrentRoad", (int)BattleManager.Instance.CurrentRoadColor);
            Profile.Instance.RandomRoad = false;
            Profile.Instance.Save("RoadRandom", 0);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each read increments a stored counter before testing it, so reading the property changes
    /// state. With no stored value, the first read stores 0 and returns true, the next two reads
    /// return false, and the fourth returns true again, repeating every third read.
    /// </summary>
    public bool IsShowPopupEventChristmas
    {
        get
        {
            ObscuredPrefs.SetInt("isShowPanel", ObscuredPrefs.GetInt("isShowPanel", -1) + 1);
            return ObscuredPrefs.GetInt("isShowPanel", -1) % 3 == 0;
        }
    }

    public bool IsShowNoticeEvent
    {
        set
        {
            ObscuredPrefs.SetBool("isShowNoticeEvent", value);
        }

        get
        {
            return ObscuredPrefs.GetBool("isShowNoticeEvent", false);
        }
    }

    // Show pack special 
    // value = 1, isOpen = true
    public void SetOpenSpecialPack(TypeSpecialPack type, int value)
    {
        // A value of 1 is written only while the stored value is 0, so a pack already set to
        // another non-zero value keeps it; a stored 2 stays 2. Any other value is written
        // directly.
        if (value == 1)
        {
            if (GetOpenSpecialPack(type) == 0)
                ObscuredPrefs.SetInt($"OpenSpecialPack{type}", value);
        }
        else
        {
            ObscuredPrefs.SetInt($"OpenSpecialPack{type}", value);
        }
    }
    public int GetOpenSpecialPack(TypeSpecialPack type)
    {
        return ObscuredPrefs.GetInt($"OpenSpecialPack{type}", 0);
    }

    // set time limited pack
    public void SetTimeLimited(TypeSpecialPack type, DateTime datetimeEnd)
    {
        // DateTime.ToString() and the TryParse below both follow the current culture, so the
        // stored text uses the device's date format.
        ObscuredPrefs.SetString($"TimeLimited{type}", datetimeEnd.ToString());
    }

    // check time limited bundle pack
    public bool GetTimeLimited(TypeSpecialPack type, out DateTime datetime)
    {
        // Returns false, with datetime left at its default value, when the stored text doesn't
        // parse as a date.
        if (DateTime.TryParse(ObscuredPrefs.GetString($"TimeLimited{type}"), out datetime))
        {
            return true;
        }
        return false;
    }
    #endregion LOCAL_DATA
}
