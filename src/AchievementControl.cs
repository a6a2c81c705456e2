/*
 * Tracks progress toward tiered achievements, each with up to three thresholds that pay gems, and
 * persists all progress as JSON in ObscuredPrefs. Init merges saved progress into the
 * inspector-configured list and builds a category-indexed lookup whose entries are the same
 * objects as the list, so changes made through either are written by SaveAchievement. Gameplay
 * calls ReportValueAchievement to move progress and raise isReward. RewardAchievement then pays
 * the current tier, advances it, carries leftover progress forward and reports the tier to the
 * game service. Init must run before any lookup, which the singleton's Awake does for the
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using Plugin;

[System.Serializable]
public class AchievementObject
{
    public string Name;
    public AchievementCategory Category;
    public string Desception;
    public string iconName;
    public bool isDone;
    /// <summary>
    /// Set when the current tier's threshold is met and not yet claimed; CountAchievement counts
    /// these.
    /// </summary>
    public bool isReward;
    /// <summary>
    /// Progress toward the current tier; it rises or falls depending on the SoftAZ argument of the
    /// reporting methods.
    /// </summary>
    public long valueCheck;
    /// <summary>
    /// Count of tiers already claimed; reaching limitMaxStart marks the achievement done.
    /// </summary>
    public int NumRewardedStarMax;
    /// <summary>
    /// Index of the tier being worked on, used to pick both the threshold and the gem reward.
    /// </summary>
    public int indexRewardCurrent;
    public string IDAchievementGoogle;
    public string IDAchievementApple;
    /// <summary>
    /// Tier thresholds, checked in order through indexRewardCurrent.
    /// </summary>
    public long[] lstRewardCheckValued = new long[3];
    /// <summary>
    /// Gems paid per tier, parallel to lstRewardCheckValued.
    /// </summary>
    public int[] lstGemToGive = new int[3];
}

public class AchievementControl : MonoBehaviour
{
    public static AchievementControl instance;

    /// <summary>
    /// ObscuredPrefs key holding the whole achievementJson serialized as JSON.
    /// </summary>
    public const string KEY_ACHIEVEMENT = "KeyAchievement";
    /// <summary>
    /// Inspector-configured definitions plus live progress; this is the object that is saved and
    /// that getListAchievement returns.
    /// </summary>
    public AchievementJson achievementJson;
    AchievementJson m_achievementJson_temp;
    /// <summary>
    /// Lookup slot per category, filled by Init with the same objects held in achievementJson.
    /// </summary>
    [SerializeField]
    AchievementObject[] m_AchievementData;

    /// <summary>
    /// Number of tiers an achievement passes through before it is done.
    /// </summary>
    public const int limitMaxStart = 3;

    /// <summary>
    /// The first instance becomes the persistent singleton and loads progress; any later copy
    /// destroys its own game object.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
            Init();
        }
        else if (this != instance)
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// With no argument, reads saved progress from ObscuredPrefs; otherwise it parses the given
    /// JSON. Saved entries are matched by position, not by category, so the saved list must not be
    /// longer than the configured one and must keep its order. On first run nothing is read, and
    /// the configured defaults are saved as they stand.
    /// </summary>
    public void Init(string data = "")
    {
        m_AchievementData = new AchievementObject[57];
        if (!ObscuredPrefs.HasKey(KEY_ACHIEVEMENT))
        {
            ObscuredPrefs.SetString(KEY_ACHIEVEMENT, JsonUtility.ToJson(achievementJson));
        }
        else
        {
            if (data == string.Empty)
            {
                m_achievementJson_temp = JsonUtility.FromJson<AchievementJson>(ObscuredPrefs.GetString(KEY_ACHIEVEMENT));
            }
            else
            {
                m_achievementJson_temp = JsonUtility.FromJson<AchievementJson>(data);
            }
            for (int i = 0; i < m_achievementJson_temp.lstAchievementObject.Count; i++)
            {
                achievementJson.lstAchievementObject[i].valueCheck = m_achievementJson_temp.lstAchievementObject[i].valueCheck;
                achievementJson.lstAchievementObject[i].isReward = m_achievementJson_temp.lstAchievementObject[i].isReward;
                achievementJson.lstAchievementObject[i].NumRewardedStarMax = m_achievementJson_temp.lstAchievementObject[i].NumRewardedStarMax;
                // isDone is recomputed from the claimed tier count instead of being copied.
                achievementJson.lstAchievementObject[i].isDone = achievementJson.lstAchievementObject[i].NumRewardedStarMax >= achievementJson.lstAchievementObject[i].lstRewardCheckValued.Length;
                achievementJson.lstAchievementObject[i].indexRewardCurrent = m_achievementJson_temp.lstAchievementObject[i].indexRewardCurrent;
            }
        }

        for (int i = 0; i < achievementJson.lstAchievementObject.Count; i++)
        {
            // Category values must fall within the 57 slots; a second entry with the same category
            // overwrites the first.
            m_AchievementData[(int)achievementJson.lstAchievementObject[i].Category] = achievementJson.lstAchievementObject[i];
        }
    }
    private void Start()
    {
        // Refreshes the main menu's achievement notice only when a main menu exists.
        if (MainMenu.Instance != null)
        {
            MainMenu.Instance.SetNotifiAchievement();
        }
    }

    /// <summary>
    /// Constant-time lookup by category; returns null for a category with no configured entry.
    /// </summary>
    public AchievementObject GetAchievementData(AchievementCategory achievementCategory)
    {
        return m_AchievementData[(int)achievementCategory];
    }

    /// <summary>
    /// When SoftAZ is true, progress counts up and a tier is met at or above its threshold; when
    /// false, it counts down and is met at or below. With countTotal, valueadd is added or
    /// subtracted; otherwise it replaces the progress. Nothing changes once isDone is set, but the
    /// save still runs when requested.
    /// </summary>
    public void ReportValueAchievement(AchievementCategory achievementCategory, long valueadd, bool SoftAZ, bool save = true,bool countTotal = true)
    {
        AchievementObject _achievementObject = GetAchievementData(achievementCategory);
        if (_achievementObject == null) return;
        if (!_achievementObject.isDone)
        {
            if (SoftAZ)
            {
                if (countTotal)
                    _achievementObject.valueCheck += valueadd;                
                else
                    _achievementObject.valueCheck = valueadd;
                if (_achievementObject.valueCheck >= _achievementObject.lstRewardCheckValued[_achievementObject.indexRewardCurrent])
                {
                    _achievementObject.isReward = true;
                }
            }
            else
            {
                if (countTotal)
                    _achievementObject.valueCheck -= valueadd;
                else
                    _achievementObject.valueCheck = valueadd;
                if (_achievementObject.valueCheck <= _achievementObject.lstRewardCheckValued[_achievementObject.indexRewardCurrent])
                {
                    _achievementObject.isReward = true;
                }


            }
            // Running totals are capped at the sum of thresholds from the current tier on. For
            // example, thresholds 10, 50 and 100 at tier 1 give a cap of 150. Progress never goes
            // below zero.
            if (countTotal)
            {
                long _temp = 0;
                for (int i = 0; i < _achievementObject.lstRewardCheckValued.Length; i++)
                {
                    if (i >= _achievementObject.indexRewardCurrent)
                    {
                        _temp += _achievementObject.lstRewardCheckValued[i];
                    }
                }
                _achievementObject.valueCheck = (long)Mathf.Clamp(_achievementObject.valueCheck, 0, _temp);

            }
            else
            {
                // Absolute values are capped at the last tier's threshold instead.
                _achievementObject.valueCheck = (long)Mathf.Clamp(_achievementObject.valueCheck, 0, _achievementObject.lstRewardCheckValued[2]);
            }
        }
        if (save)
        {
            SaveAchievement();
        }
    }

    /// <summary>
    /// Shorthand for adding one to an upward-counting achievement and saving.
    /// </summary>
    public void ReportValueAchievement(AchievementCategory achievementCategory)
    {
        ReportValueAchievement(achievementCategory, 1, true);
    }

    /// <summary>
    /// Overwrites progress for the first entry with that category and saves. There is no clamping,
    /// and isReward is left untouched. Nothing is saved when no entry matches.
    /// </summary>
    public void ReportValueAchievement(AchievementCategory achievementCategory, long valueCheck)
    {
        for (int i = 0; i < achievementJson.lstAchievementObject.Count; i++)
        {
            AchievementObject _achievementObject = achievementJson.lstAchievementObject[i];
            if (_achievementObject.Category == achievementCategory)
            {
                _achievementObject.valueCheck = valueCheck;
                SaveAchievement();
                break;
            }
        }
    }

    /// <summary>
    /// Linear search returning the first entry with that category, or null; GetAchievementData
    /// instead returns the last one mapped by Init.
    /// </summary>
    public AchievementObject GetAchievementObject(AchievementCategory _achievementCategory)
    {
        for (int i = 0; i < achievementJson.lstAchievementObject.Count; i++)
        {
            AchievementObject _achievementObject = achievementJson.lstAchievementObject[i];
            if (_achievementObject.Category == _achievementCategory)
            {
                return _achievementObject;
            }
        }
        return null;
    }
    /// <summary>
    /// Acts on the first entry with that category only, and returns after it whether or not it is
    /// done.
    /// </summary>
    public void RewardAchievement(AchievementCategory _achievementCategory, bool SoftAZ)
    {
        for (int i = 0; i < achievementJson.lstAchievementObject.Count; i++)
        {
            AchievementObject _achievementObject = achievementJson.lstAchievementObject[i];
            if (_achievementObject.Category == _achievementCategory)
            {
                if (!_achievementObject.isDone)
                {
                    // The gem for the current tier is paid before the threshold check below,
                    // whatever that check decides.
                    RewardGem(_achievementObject.lstGemToGive[_achievementObject.indexRewardCurrent]);
                    //update info
                    if (SoftAZ)
                    {
                        if (_achievementObject.valueCheck >= _achievementObject.lstRewardCheckValued[_achievementObject.indexRewardCurrent])
                        {
                            _achievementObject.indexRewardCurrent++;
                            _achievementObject.NumRewardedStarMax += 1;
                            if (_achievementObject.NumRewardedStarMax >= limitMaxStart)
                            {
                                _achievementObject.isDone = true;
                            }

                        }
                    }
                    else
                    {
                        if (_achievementObject.valueCheck <= _achievementObject.lstRewardCheckValued[_achievementObject.indexRewardCurrent])
                        {
                            _achievementObject.indexRewardCurrent++;
                            _achievementObject.NumRewardedStarMax += 1;
                            if (_achievementObject.NumRewardedStarMax >= limitMaxStart)
                            {
                                _achievementObject.isDone = true;
                            }
                        }
                    }
                    if (!_achievementObject.isDone)
                    {
                        // Takes away the threshold of the tier just left, so surplus progress
                        // carries into the next tier. Example: thresholds 10, 50 and 100 with
                        // progress 12 at tier 0 move to tier 1 with progress 2, and isReward
                        // clears because 2 is below 50.
                        int _temp = Mathf.Clamp(_achievementObject.indexRewardCurrent, 0, limitMaxStart) - 1;
                        _achievementObject.valueCheck = _achievementObject.valueCheck - _achievementObject.lstRewardCheckValued[_temp];

                        if (SoftAZ)
                        {
                            if (_achievementObject.valueCheck >= _achievementObject.lstRewardCheckValued[_achievementObject.indexRewardCurrent])
                            {
                                _achievementObject.isReward = true;
                            }
                            else
                            {
                                _achievementObject.isReward = false;
                            }
                        }
                        else
                        {
                            if (_achievementObject.valueCheck <= _achievementObject.lstRewardCheckValued[_achievementObject.indexRewardCurrent])
                            {
                                _achievementObject.isReward = true;
                            }
                            else
                            {
                                _achievementObject.isReward = false;
                            }
                        }
                    }
                    // The service report and the save run even when the threshold was not met.
                    ReportAchievementServices(_achievementObject);
                    SaveAchievement();
                }
                return;
            }
        }
    }
    /// <summary>
    /// Returns the live list, not a copy, so edits made by callers are saved with the next
    /// SaveAchievement.
    /// </summary>
    public List<AchievementObject> getListAchievement()
    {
        return achievementJson.lstAchievementObject;
    }

    public void SaveAchievement()
    {
        ObscuredPrefs.SetString(KEY_ACHIEVEMENT, JsonUtility.ToJson(achievementJson));
    }

    /// <summary>
    /// Adds gems to the player and shows a notice, using the singular word for one gem or fewer.
    /// </summary>
    void RewardGem(int gem)
    {
        BattleManager.Instance.playerInfo.AddGem(gem);
        if (gem > 1)
            NotifyInfo.Instance.SetInfo("You got ", gem.ToString(), "gems", true, true);
        else
            NotifyInfo.Instance.SetInfo("You got ", gem.ToString(), "gem", true, true);
    }

    /// <summary>
    /// Sends only the Google achievement ID, with a fixed progress value of 30, 60 or 100 for tier
    /// indices 1, 2 and 3; any other index reports nothing.
    /// </summary>
    void ReportAchievementServices(AchievementObject _achievementObj)
    {
        string Id = "";
        Id = _achievementObj.IDAchievementGoogle;
        Debug.Log("_achievementObj index " + _achievementObj.indexRewardCurrent);
        if (_achievementObj.indexRewardCurrent == 1)
        {
            Plugin.GameServiceController.instance.ReportAchievement(Id,30);
        }
        else if (_achievementObj.indexRewardCurrent == 2)
        {
            Plugin.GameServiceController.instance.ReportAchievement(Id, 60);
        }
        else if(_achievementObj.indexRewardCurrent == 3)
        {
            Plugin.GameServiceController.instance.ReportAchievement(Id, 100);
        }

    }
    /// <summary>
    /// Counts achievements that are not done but have a claimable tier.
    /// </summary>
    public int CountAchievement()
    {
        int _countItem = 0;
        for (int i = 0; i < achievementJson.lstAchievementObject.Count; i++)
        {
            AchievementObject _achievementObject = achievementJson.lstAchievementObject[i];
            if (!_achievementObject.isDone && _achievementObject.isReward) _countItem++;
        }
        return _countItem;
    }
}
