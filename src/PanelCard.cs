/*
 * Fills a card collection grid. On first enable it clones a sample card until there are eight
 * slots per card group. It then writes each owned card's sprites, amount, rank, rarity and flip
 * state from DataManager data into slot group × 8 + local index. Unlocked and flipped counts come
 * from CardHandle, which also saves the user's cards whenever the panel is disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelCard : UIPanelCommon
{
    /// <summary>
    /// Single instance; a second PanelCard destroys its own GameObject in Awake.
    /// </summary>
    public static PanelCard s_Instance;

    public static string KEY_CARDCOLLECTION = "CardCollection";

    /// <summary>
    /// Slots in group-major order, eight per group; element 0 is the template that Init clones.
    /// </summary>
    public List<Card> listCard;

    private List<GroupCardInfo> m_ListGroupCard;

    public Text textCounter;
    private Card m_CardSample;

    public Card cardDetail;
    public GameObject panelCardDetail;
    public GameObject star;

    public static int  CARDLIMIT = 3; // Giới Hạn số thẻ mỗi package

    private void Awake()
    {
        if (s_Instance == null)
            s_Instance = this;
        else if (this != s_Instance)
            Destroy(gameObject);
    }

    [SerializeField]
    private int m_CardCount = 1, m_CurrentAmount;
    public int unlockedAmount;
    public int flipedAmount;
    void Start()
    {
        // Start runs after the first OnEnable, so the first Init happens here, once the template
        // is known.
        m_CardSample = listCard[0];
        Init();
    }
    private ListUserCardJson m_UserCardJson;
    private List<CardInfo> m_ListCardInfo = new List<CardInfo>();
    void OnEnable()
    {
        // On the very first enable m_CardSample is still null because Start has not run yet, so
        // Init is left to Start.
        if (m_CardSample)
            Init();
        else
            UnityEngine.Debug.LogWarning("First run ");
    }
    void Init()
    {
        m_UserCardJson = DataManager.s_Instance.localUserData.userCardJson;
        m_ListGroupCard = DataManager.s_Instance.gameData.listGroupCard;
        for (int i = 0; i < m_ListGroupCard.Count; i++)
            foreach (CardInfo check in m_ListGroupCard[i].listCardInfo)
                m_ListCardInfo.Add(check);
        unlockedAmount = 0;

        unlockedAmount = CardHandle.s_Instance.unlockedAmount;
        flipedAmount = CardHandle.s_Instance.flipedAmount;
        m_CurrentAmount = m_ListGroupCard.Count * 8;
        // After the first Init m_CardCount equals m_CurrentAmount, so re-enabling the panel adds
        // no more clones. Example: 4 groups give 32 slots, so 31 clones are added beside the
        // template.
        if (m_CardCount < m_CurrentAmount)
        {
            for (int i = 1; i < m_CurrentAmount; i++)
            {
                Card card = Instantiate(m_CardSample, m_CardSample.transform.parent);
                listCard.Add(card);
                m_CardCount++;
            }
        }
        foreach (UserCardJson userCard in m_UserCardJson.listUserCardJson)
        {
            GroupCard groundCard = userCard.group;
            for (int j = 0; j < userCard.userCards.Length; j++)
            {

                // Example: group value 2 with local index 3 gives slot 19. The slot keeps both the
                // flat id and the group/localId pair, which ShowCardDetail uses to look its info
                // back up.
                int cardIndex = (int)groundCard * 8 + j;
                listCard[cardIndex].id = (int)cardIndex;
                listCard[cardIndex].group = groundCard;
                listCard[cardIndex].localId = j;
                // cardImage 0 takes the frame from the CardFrame bundle; 1 and 2 take bgSpriteName
                // and carSpriteName from the Card bundle.
                listCard[cardIndex].cardImage[0].image.sprite = GetSprite(AssetBundleType.CardFrame, m_ListGroupCard[(int)groundCard].listCardInfo[j].frameSpriteName);
                listCard[cardIndex].cardImage[1].image.sprite = GetSprite(AssetBundleType.Card, m_ListGroupCard[(int)groundCard].listCardInfo[j].bgSpriteName);
                listCard[cardIndex].cardImage[2].image.sprite = GetSprite(AssetBundleType.Card, m_ListGroupCard[(int)groundCard].listCardInfo[j].carSpriteName);
                // The amount is read by group value from listUserCardJson, so this relies on that
                // list's position matching each group's value.
                listCard[cardIndex].amount = m_UserCardJson.listUserCardJson[(int)groundCard].userCards[j].amount;
                listCard[cardIndex].rank = m_ListGroupCard[(int)groundCard].listCardInfo[j].rank;
                listCard[cardIndex].rare = m_ListGroupCard[(int)groundCard].listCardInfo[j].rare;
                listCard[cardIndex].isFliped = userCard.userCards[j].isFliped;
                listCard[cardIndex].Init();
            }
        }

        // Zero-padded to two digits; for example, 5 unlocked of 32 slots shows "05/32".
        textCounter.text = string.Format("{0:D2}/{1:D2}", unlockedAmount, m_CurrentAmount);
        UnityEngine.Debug.LogWarning("Unlock Amount " + unlockedAmount);
    }

    void OnDisable()
    {
        CardHandle.s_Instance.SaveUserCard();
    }
    /// <summary>
    /// Fills the single shared detail card from the card's group and localId, closing an open
    /// detail panel first; the detail card is always shown flipped.
    /// </summary>
    public void ShowCardDetail(Card card)
    {
        if (panelCardDetail.activeInHierarchy)
            HideCardDetail();
        int cardId = card.id;
        int localId = card.localId;
        GroupCard groupCard = card.group;
        cardDetail.cardImage[0].image.sprite = GetSprite(AssetBundleType.CardFrame, m_ListGroupCard[(int)groupCard].listCardInfo[localId].frameSpriteName);
        cardDetail.cardImage[1].image.sprite = GetSprite(AssetBundleType.Card, m_ListGroupCard[(int)groupCard].listCardInfo[localId].bgSpriteName);
        cardDetail.cardImage[2].image.sprite = GetSprite(AssetBundleType.Card, m_ListGroupCard[(int)groupCard].listCardInfo[localId].carSpriteName);
        cardDetail.amount = m_UserCardJson.listUserCardJson[(int)groupCard].userCards[localId].amount;
        cardDetail.rank = m_ListGroupCard[(int)groupCard].listCardInfo[localId].rank;
        cardDetail.rare = m_ListGroupCard[(int)groupCard].listCardInfo[localId].rare;
        cardDetail.isFliped = true;
        cardDetail.Init();

        panelCardDetail.SetActive(true);

        // The event label joins the flat card id and carID with an underscore.
        GoogleAnalyticsControl.instance.LogEventHaveLevel(TypeAnalyticsEvent.CardFlip, card.id + "_" + card.carID);
    }
    public void HideCardDetail()
    {
        panelCardDetail.SetActive(false);
    }

    /// <summary>
    /// Linear search by object name in the bundle at the asset type's index. Returns the first
    /// match cast to Sprite, or null when nothing matches or the match is not a Sprite.
    /// </summary>
    public Sprite GetSprite(AssetBundleType assetType, string name)
    {
        AssetBundleInGame assetBundle = SingletonTemplate<AssetBundleManager>.Instance.assetBundleInGame[(int)assetType];
        foreach (UnityEngine.Object obj in assetBundle.objectList)
        {
            if (obj.name == name)
                return obj as Sprite;
        }
        return null;
    }
}
