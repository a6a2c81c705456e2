/*
 * CardHandle is a singleton that lives across scenes and owns the user's card album. On start it
 * builds one empty entry per card group from the game data, then loads the saved album JSON from
 * PlayerPrefs. It counts unlocked and flipped cards to post a show-notice or hide-notice event,
 * and copies the saved cards into the new structure by index. AddCard bumps a card's amount and
 * writes the whole album back to PlayerPrefs. CardInfo and GroupCardInfo describe the cards in
 * each group.
 */
using System.Collections.Generic;
using UnityEngine;
using ObserverFramework;

[System.Serializable]
public class CardInfo
{
    public string name;
    public int id;
    public bool isLock;
    public int rank;
    public int rare;
    public Sprite car;
    public string carSpriteName;
    public Sprite bg;
    public string bgSpriteName;
    public Sprite frame;
    public string frameSpriteName;
    public BonusType bonusType;
    public float bonusValue;
}
[System.Serializable]
public class GroupCardInfo
{
    public string name;
    public GroupCard group;
    public List<CardInfo> listCardInfo;
}
public class CardHandle : MonoBehaviour
{
    public static string KEY_CARDCOLLECTION = "CardCollection";
    public static string KEY_FLIPEDCARD = "FlipedCard";
    public static CardHandle s_Instance = null;

    public const int MAX_CARD = 8;

    public int unlockedAmount;
    public int flipedAmount;
    private void Awake()
    {
        // The first instance is kept across scene loads; any later duplicate destroys its own
        // GameObject.
        if (s_Instance == null)
        {
            s_Instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != s_Instance)
            Destroy(gameObject);
    }
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }
    void Init()
    {
        // Builds one UserCardJson per game-data group, with an array sized to that group's card
        // count, and appends it to the user album.
        for (int i = 0; i < DataManager.s_Instance.gameData.listGroupCard.Count; i++)
        {
            UserCardJson temp = new UserCardJson();
            temp.group = DataManager.s_Instance.gameData.listGroupCard[i].group;
            temp.userCards = new UserCard[DataManager.s_Instance.gameData.listGroupCard[i].listCardInfo.Count];
            DataManager.s_Instance.localUserData.userCardJson.listUserCardJson.Add(temp);
        }
        if (!PlayerPrefs.HasKey(KEY_CARDCOLLECTION))
        {
            // First run: saves the empty album so the key exists from then on, and keeps it as saved,
            // with an empty card in every slot.
            PlayerPrefs.SetString(KEY_CARDCOLLECTION, JsonUtility.ToJson(DataManager.s_Instance.localUserData.userCardJson));
            DataManager.s_Instance.localUserData.userCardJson = JsonUtility.FromJson<ListUserCardJson>(PlayerPrefs.GetString(KEY_CARDCOLLECTION));
        }
        else
        {
            ListUserCardJson temp = JsonUtility.FromJson<ListUserCardJson>(PlayerPrefs.GetString(KEY_CARDCOLLECTION));
            foreach (UserCardJson card in temp.listUserCardJson)
            {
                foreach (UserCard usercard in card.userCards)
                {
                    if (usercard.amount > 0)
                    {
                        // A card counts as unlocked when its amount is above 0, and flipped cards
                        // are counted only among unlocked ones. For example, 3 unlocked and 2
                        // flipped posts ShowCardNotice.
                        unlockedAmount++;
                        if (usercard.isFliped)
                        {
                            flipedAmount++;
                        }
                    }
                }
            }
            if (flipedAmount >= unlockedAmount)
            {
                this.PostEvent(EventID.HideCardNotice);
            }
            else
            {
                this.PostEvent(EventID.ShowCardNotice);
            }

            // Saved cards are copied into the new arrays by position. The saved data must not have
            // more groups or cards than the current game data, or the indexing goes out of range.
            for (int i = 0; i < temp.listUserCardJson.Count; i++)
            {
                for (int j = 0; j < temp.listUserCardJson[i].userCards.Length; j++)
                {
                    DataManager.s_Instance.localUserData.userCardJson.listUserCardJson[i].userCards[j] = temp.listUserCardJson[i].userCards[j];
                }
            }
        }
    }
    public void SaveUserCard()
    {
        // The whole album is serialised on every save, not just the changed card.
        PlayerPrefs.SetString(KEY_CARDCOLLECTION, JsonUtility.ToJson(DataManager.s_Instance.localUserData.userCardJson));

    }
    /// <summary>
    /// group and cardId are positions in the album list and in that group's card array.
    /// </summary>
    public void AddCard(int group, int cardId)
    {
        DataManager.s_Instance.localUserData.userCardJson.listUserCardJson[group].userCards[cardId].amount += 1;
        SaveUserCard();
    }
    /// <summary>
    /// True only when exactly one copy is owned, so it means "new" when checked right after the
    /// first AddCard.
    /// </summary>
    public bool IsNewCard(int group, int cardId)
    {
        return DataManager.s_Instance.localUserData.userCardJson.listUserCardJson[group].userCards[cardId].amount == 1;
    }
    /// <summary>
    /// Also true when nothing is unlocked, since 0 &gt;= 0.
    /// </summary>
    public bool IsFlipedAll()
    {
        return flipedAmount >= unlockedAmount;
    }
}

public enum GroupCard
{
    Group0,
    Group1,
    Group2,
    Group3,
}

public enum BonusType
{
    None,
}
