/*
 * Runs the booster purchase panel. Init wires the buttons and a listener, so it must be called
 * before a ShowPanelBoosterInfo event can open the panel. Opening loads the booster's info, and
 * the amount, kept at 1 or more and changed in steps of 3, sets the price shown. Buying checks the
 * gem or coin balance, deducts the price, adds the amount to the count stored in ObscuredPrefs,
 * reports the purchase and resets the amount to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Database;
using ObserverFramework;

public class PanelBuyBooster : UIPanelCommon 
{
    public Image imgBooster;
    public Text txtDescriptionBooster;
    public Text txtPrice;
    public Button btnSub;
    public Button btnAdd;
    public Button btnBuy;
    public Button btnClose;
    public InputField inputAmount;
    public Sprite[] spriteCurrency;
    public Image iconCurrency;

    ObscuredInt m_SumAddedBooster = 1;

    BoosterInfo m_BoosterInfo;
    ObscuredInt m_Price;

    public void Init()
    {
        this.RegisterListener(EventID.ShowPanelBoosterInfo, (sender, param) =>
         {
             ShowThisPanel((BoosterType)param);
         });
        m_SumAddedBooster = 1;
        btnClose.onClick.AddListener(Hide);
        btnAdd.onClick.AddListener(ButtonAdd);
        btnSub.onClick.AddListener(ButtonSub);
        btnBuy.onClick.AddListener(ButtonBuy);
        inputAmount.onValueChanged.AddListener((a) => ValueChangeCheck());

    }

    void ShowThisPanel(BoosterType _boosterType)
    {
        gameObject.SetActive(true);
        ShowInfo(DataManager.s_Instance.GetBoosterInfo(_boosterType));
    }

    void ShowInfo(BoosterInfo _boosterInfo)
    {
        imgBooster.sprite = _boosterInfo.spriteBooster;
        imgBooster.SetNativeSize();
        txtDescriptionBooster.text = _boosterInfo.descriptionBooster;
        m_BoosterInfo = _boosterInfo;
        // The currency's enum value picks the icon, so spriteCurrency follows Currency order: coin
        // first, gem second.
        iconCurrency.sprite = spriteCurrency[(int)m_BoosterInfo.currency];
        iconCurrency.SetNativeSize();
        CalculatorPrice();
    }

    void CalculatorPrice()
    {
        m_SumAddedBooster = m_SumAddedBooster <= 1 ? 1 : m_SumAddedBooster;
        // Price per booster times amount; for example, 50 each with an amount of 4 gives 200.
        m_Price = (int)m_BoosterInfo.price1Booster*m_SumAddedBooster;
        txtPrice.text = m_Price.ToString();
        inputAmount.text = m_SumAddedBooster.ToString();
    }

    void ButtonAdd()
    {
        // Starting from 1, the amount steps through 1, 4, 7 and so on; subtracting from 4 returns
        // it to 1.
        m_SumAddedBooster += 3;
        CalculatorPrice();
    }  

    void ButtonSub()
    {
        m_SumAddedBooster -= 3;
        m_SumAddedBooster = m_SumAddedBooster >= 1 ? m_SumAddedBooster : 1;
        CalculatorPrice();
    }

    void ButtonBuy()
    {
        switch (m_BoosterInfo.currency)
        {
            case Currency.Gem:
                if (!CheckEnoughGem())
                {
                    this.PostEvent(EventID.ActiveNotEnoughGem, true);
                    return;
                }
                // m_Price comes from the last CalculatorPrice call, so it matches the amount
                // shown.
                BattleManager.Instance.playerInfo.SubGem(m_Price);
                break;
            case Currency.Coin:
                if (!CheckEnoughCoin())
                {
                    this.PostEvent(EventID.ActiveNotEnoughCoin, true);
                    return;
                }
                BattleManager.Instance.playerInfo.SubCoin(m_Price);
                break;
        }
        SaveData();
        NotifyInfo.Instance.SetInfo("You bought ", m_SumAddedBooster.ToString(), m_BoosterInfo.boosterType.ToString(), true);
        int exp = BattleManager.Instance.playerInfo.experience;
        int currentLevel = BattleManager.Instance.getPlayerLvlbyExp(exp);
        // Rounds the level down to a multiple of 5; level 13 is reported as 10.
        currentLevel = currentLevel - (currentLevel % 5);
        int totalBooster = 0;
        // Adds up the stored amounts of the booster types with values 0 to 5 for the analytics
        // event.
        for(int i=0;i<6; i++)
        {
            totalBooster += DataManager.s_Instance.GetAmountBooster((BoosterType)i);
        }
        GoogleAnalyticsControl.instance.LogEvent(TypeAnalyticsEvent.BoosterBuy, m_BoosterInfo.boosterType.ToString(),currentLevel.ToString(), totalBooster);
        m_SumAddedBooster = 1;
        // Refreshes the price and the input field for the reset amount, so the next purchase
        // starts at one.
        CalculatorPrice();
        this.PostEvent(EventID.ShowAmountCurrentBooster);
    }

    public override void Hide()
    {
        // Tells other views to refresh their booster counts when the panel closes.
        this.PostEvent(EventID.ShowAmountCurrentBooster);
        m_SumAddedBooster = 1;
        base.Hide();
    }

    bool CheckEnoughCoin()
    {
        if (BattleManager.Instance.playerInfo.coin >= m_Price)
        {
            return true;
        }
        return false;
    }

    bool CheckEnoughGem()
    {
        if (BattleManager.Instance.playerInfo.gem >= m_Price)
        {
            return true;
        }
        return false;
    }

    void SaveData()
    {
        ObscuredString key = "NumberBooster" + m_BoosterInfo.boosterType;
        ObscuredInt value = ObscuredPrefs.GetInt(key);
        ObscuredPrefs.SetInt(key, m_SumAddedBooster + value);
    }

    void ValueChangeCheck()
    {
        // Any typed change is replaced by the current amount, so only the add and subtract buttons
        // change it.
        inputAmount.text = m_SumAddedBooster.ToString();
    }

    void ShowNotification(bool isSucceed)
    {
        if (isSucceed)
        {
            Debug.Log("Show Notification Success");
        }
        else
        {
            Debug.Log("Show Notification Fail");
        }
    }
}

public enum Currency
{
    Coin,
    Gem,
}
