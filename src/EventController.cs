/*
 * Keeps one persistent instance that holds mission progress. At startup it merges progress saved
 * under the "Mission" key in ObscuredPrefs into the inspector-configured mission list and
 * publishes it through static `s_MissionList`. `SubmitMissionScore` advances a mission's amount
 * and level and flags reached rewards, and `SaveDataLocal` or `SaveDataMission` writes the state
 * back. The gift methods grant cars, gems, coins or cards and open the reward panel.
 * `RewardNotice` decodes a packed reward code, credits it after two seconds and shows a notice.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using ObserverFramework;
using UnityEngine;

[System.Serializable]
public class MissionJson
{
    public MissionInfo[] missionList;
}

[System.Serializable]
public class MissionGiftCar
{
    public CarColorEnum colorMin;
    public CarColorEnum colorMax;
}

[System.Serializable]
public class RewardRaking
{
    public int index;
    public Sprite myMetal;
    public string textRaking;
    public RewardRakingItem[] lstRewardRakingItem;
}

[System.Serializable]
public class RewardRakingItem
{
    public TypeRewardRaking typeReward;
    public int valueReward;
    public List<BundleGift> lstBundleGift = new List<BundleGift>();
    [HideInInspector]
    public Sprite imgIcon;
    [HideInInspector]
    public Sprite imgIconMask;
    [HideInInspector]
    public Color colorgift;
}

public class EventController : MonoBehaviour
{
    /// <summary>
    /// After `SyncLocal` this is the same array object as `missionJson.missionList`.
    /// `SubmitMissionScore` indexes it by `(int)MissionType`, so the configured order must follow
    /// the enum values.
    /// </summary>
    public static MissionInfo[] s_MissionList;
    public static bool s_Loaded;
    public static EventController s_Instance;
    public MissionJson missionJson;
    public MissionGiftCar[] giftCarRandomList;
    public RewardRaking[] lstRewardRaking;
    public int rewardXmas2017;

    private void Awake()
    {
        // The first instance becomes the singleton, survives scene loads and loads saved progress.
        // Any later copy destroys its own GameObject, so only one set of mission state exists.
        if (s_Instance == null)
        {
            s_Instance = this;
            DontDestroyOnLoad(this);
            SyncLocal();
        }
        else if (this != s_Instance)
        {
            Destroy(gameObject);
        }
    }
    public void SyncLocal()
    {
        // On first run the configured defaults are stored unchanged.
        if (!ObscuredPrefs.HasKey("Mission"))
        {
            ObscuredPrefs.SetString("Mission", JsonUtility.ToJson(missionJson));
        }
        else
        {
            MissionJson savedJson = JsonUtility.FromJson<MissionJson>(ObscuredPrefs.GetString("Mission"));
            for (int i = 0; i < savedJson.missionList.Length; i++)
            {
                for (int j = 0; j < missionJson.missionList.Length; j++)
                {
                    // Entries are matched by type, so only the progress fields come from storage
                    // while targets and rewards stay as configured. Saved types that are no longer
                    // configured are ignored, and newly configured types keep their defaults.
                    if (savedJson.missionList[i].type == missionJson.missionList[j].type)
                    {
                        missionJson.missionList[j].currentAmount = savedJson.missionList[i].currentAmount;
                        missionJson.missionList[j].currentLevel = savedJson.missionList[i].currentLevel;
                        missionJson.missionList[j].currentReward = savedJson.missionList[i].currentReward;
                        missionJson.missionList[j].gotReward = savedJson.missionList[i].gotReward;
                    }
                }
            }
        }
        s_MissionList = missionJson.missionList;
    }


    public void SubmitMissionScore(MissionType type, int value)
    {
        int index = (int)type;
        MissionInfo missionInfo = s_MissionList[index];
        int currentLevel = missionInfo.currentLevel;
        int maxLevel = missionInfo.amount.Length;
        // A mission whose level already equals its number of thresholds is finished, and further
        // values are dropped.
        if (currentLevel >= maxLevel)
        {
            Debug.Log("Max level : " + type);
            return;
        }
        s_MissionList[index].currentAmount = s_MissionList[index].currentAmount + value;
        int newLevel = 0;
        // The level becomes one past the highest threshold reached. For example, with thresholds
        // {10, 50, 100}, adding 60 to 0 reaches indices 0 and 1, which gives level 2 and flags
        // `gotReward[0]` and `gotReward[1]`.
        for (int i = 0; i < s_MissionList[index].amount.Length; i++)
        {
            if (s_MissionList[index].currentAmount >= s_MissionList[index].amount[i])
            {
                newLevel = i + 1;
                // Only a 0 is turned into 1, so any non-zero flag already set is left as it is.
                if (s_MissionList[index].gotReward[i] == 0)
                {
                    s_MissionList[index].gotReward[i] = 1;
                }
            }
        }
        s_MissionList[index].currentLevel = newLevel;
    }

    public void SaveDataLocal()
    {
        // `missionJson.missionList` is pointed back at the shared array before serializing;
        // `SaveDataMission` serializes `missionJson` without doing this.
        missionJson.missionList = s_MissionList;
        ObscuredPrefs.SetString("Mission", JsonUtility.ToJson(missionJson));
    }

    public void SaveDataMission()
    {
        ObscuredPrefs.SetString("Mission", JsonUtility.ToJson(missionJson));
    }

    public void GiftCar(CarColorEnum min, CarColorEnum max)
    {
        // Integer `Random.Range` excludes its upper bound, so `max + 1` makes both ends possible.
        // For example, min 2 and max 4 yields 2, 3 or 4.
        CarColorEnum carColorEnum = (CarColorEnum)Random.Range((int)min, (int)(max + 1));
        CarModel.s_CarColorUnlock[(int)carColorEnum] = true;
        Profile.Instance.SaveUnlockColor();
        CarCollectContent content = NotifyInfo.Instance.panelRewardItem.content;
        content.carOnUI.SetActive(false);
        content.carOnUI.ShowCar(carColorEnum);
        NotifyInfo.Instance.panelRewardItem.gameObject.SetActive(true);
    }

    public void GiftGem(int value)
    {
        CarCollectContent content = NotifyInfo.Instance.panelRewardItem.content;
        content.carOnUI.SetActive(false);
        content.carOnUI.icon[0].gameObject.SetActive(true);
        content.textAmountGem.text = value.ToString();
        NotifyInfo.Instance.panelRewardItem.gameObject.SetActive(true);
        // The reward code is 100 plus the value's last two digits, which means kind 1 (gem). For
        // example, 25 becomes 125, which `RewardNotice` decodes as 25 gems.
        StartCoroutine(RewardNotice("Mission awards", 100 + value % 100));
    }

    public void GiftCoin(int value)
    {
        CarCollectContent content = NotifyInfo.Instance.panelRewardItem.content;
        content.carOnUI.SetActive(false);
        content.carOnUI.icon[1].gameObject.SetActive(true);
        content.textAmountCoin.text = value.ToString();
        NotifyInfo.Instance.panelRewardItem.gameObject.SetActive(true);
        // The coin value is divided by 100 to form a kind-0 code, which `RewardNotice` multiplies
        // back. For example, 500 becomes code 5, which decodes as 500 coins.
        StartCoroutine(RewardNotice("Mission awards", value / 100));
    }

    public void GiftCard(int group, int cardId)
    {
        // `IsNewCard` is asked after `AddCard` has already run for the same card.
        CardHandle.s_Instance.AddCard(group, cardId);
        if (CardHandle.s_Instance.IsNewCard(group, cardId))
        {
            CardHandle.s_Instance.unlockedAmount++;
            this.PostEvent(EventID.ShowCardNotice);
        }
        else
        {
            Debug.LogWarning("Duplicate Card");
        }
        StartCoroutine(RewardCardNotice("Mission awards"));
        Debug.LogWarning("Get card of group " + group + " card id " + cardId);

    }

    public IEnumerator RewardCardNotice(string mess)
    {
        // A fixed card message appears two seconds after the card is granted.
        yield return new WaitForSeconds(2);
        NotifyInfo.Instance.SetInfo("You got ", "card", ".");
    }

    public IEnumerator RewardNotice(string mess1, int m_Reward)
    {
        NotifyInfo.Instance.SetInfo("Congrats!", mess1, ".");
        yield return new WaitForSeconds(2);
        // The hundreds part of the code picks the reward kind and the last two digits give the
        // amount. For example, 203 means 3 lucky wheel tickets, and 405 means 5 × 1000 = 5000 EXP.
        // A kind above 5 credits nothing.
        int amount = m_Reward % 100;
        int id = Mathf.FloorToInt(m_Reward / 100);
        string mess2 = string.Empty;
        switch (id)
        {
            case 0:
                amount = amount * 100;
                mess2 = amount + " coin";
                BattleManager.Instance.playerInfo.AddCoin(amount);
                break;
            case 1:
                mess2 = amount + " gem";
                BattleManager.Instance.playerInfo.AddGem(amount);
                break;
            case 2:
                mess2 = amount + " luckywheel ticket";
                MysteryData.SaveCountMystery(MysteryData.GetCountMystery() + amount);
                break;
            case 3:
                mess2 = amount + "card";
                break;
            case 4:
                amount = amount * 1000;
                mess2 = amount + "EXP";
                // EXP is added to the profile's stored experience, and that total is written to
                // both the battle player info and the profile.
                int totalEXP = amount  + Profile.Instance.Experience;
                BattleManager.Instance.playerInfo.experience = totalEXP;
                Profile.Instance.SaveExperience(totalEXP);
                break;
            case 5:
                mess2 = amount + "Lotto ticket";
                PanelLotto.AddFreeTicket(amount);
                break;
        }
        // The plural check uses the scaled amount, so coins and EXP always read as plural.
        if (amount > 1)
        {
            mess2 += "s";
        }
        NotifyInfo.Instance.SetInfo("You got", mess2, ".");
        SoundManager.Instance.PlayOnShoot(SoundType.CoinGold);
    }

    public CardReward GetCardReward()
    {
        // Always returns the first card reward of the first configured mission.
        return missionJson.missionList[0].cardRewards[0];
    }
}
