/*
 * Runs a scratch-card lottery. On enable it shows the four-digit lucky number from PlayFabsControl
 * and the free-ticket state; a ticket is then bought for coins or taken free. ShowTicket draws
 * four random digits and CheckScratch counts scratches. At eight scratches CompareTicket pays
 * coins for a 7777 jackpot, or for the longest run of ticket digits found in the lucky number.
 * Free tickets are stored in ObscuredPrefs and cached in m_FreeTicket while the panel is open.
 */
using ObserverFramework;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class NoticeJson
{
    public int[] read;
}

public class PanelLotto : UIPanelCommon
{
    private const int TICKETPRICE = 100;
    private const int MAXCOLUMN = 4;
    private const string SCRATCHTUTORIAL = "ScratchTutorial";
    private const int JACKPOTCOIN = 40000;
    /// <summary>
    /// Lucky number string. OnEnable and CompareTicket read it character by character, so it needs
    /// at least MAXCOLUMN characters.
    /// </summary>
    private string m_Result;
    private int m_FreeTicket;
    /// <summary>
    /// Scratch calls since the current ticket was drawn; ShowTicket resets it to zero.
    /// </summary>
    private int m_CurrentScratch;
    private int[] m_TicketNumber;
    public GameObject tutorial, buttonBuy,buttonFree,imageTicket,imageTicketToBuy,buttonMore;
    public LottoNumber[] lottoNumber;
    public Text[] luckyNumber;
    private static string FREETICKET = "FreeLotto";
    /// <summary>
    /// Reward by matched-run tier: a 4-digit run pays 20000, a 3-digit run 5000 and a 2-digit run
    /// 500.
    /// </summary>
    static int[] REWARDCOIN = { 20000, 5000, 500 };
    public Color32[] numberColor;

    public ParticleSystem effect;

    void OnEnable()
    {
        m_Result = PlayFabsControl.s_Instance.lottoNumber;
        for (int i = 0; i < MAXCOLUMN; i++)
        {
            luckyNumber[i].text = m_Result[i].ToString();
        }
        // The tutorial stays visible until CheckScratch stores this key, after three scratches
        // made while it is showing.
        tutorial.SetActive(!PlayerPrefs.HasKey(SCRATCHTUTORIAL));
        m_FreeTicket = GetFreeTicketCount();
        Prepare(false);
    }

    public static int GetFreeTicketCount()
    {
        // A player with no stored value starts with two free tickets.
        return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(FREETICKET, 2);
    }
    public static void AddFreeTicket(int amount=0)
    {
        // With the default amount of zero this writes back the current count, which stores the
        // default of two if no key exists yet.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(FREETICKET, GetFreeTicketCount() + amount);
    }
    public static void RestoreFreeTicket(int amount)
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(FREETICKET, amount);
    }

    public override void Hide()
    {
        base.Hide();
        BackupManager.instance.SubmitData<ConsumableItemDataModel>();
    }
    public void Prepare(bool sound=true)
    {
        if (sound)
            SoundManager.Instance.PlayOnShoot(SoundType.Click);
        // Exactly one of the buy and free buttons is visible, chosen by the cached free-ticket
        // count.
        buttonBuy.SetActive(m_FreeTicket<=0);
        buttonFree.SetActive(m_FreeTicket > 0);
        buttonMore.SetActive(false);
        imageTicket.SetActive(false);
        imageTicketToBuy.SetActive(true);
        effect.Stop();
    }

    public void BuyLottoTicket()
    {
        if (BattleManager.Instance.playerInfo.coin >= TICKETPRICE)
        {
            BattleManager.Instance.playerInfo.SubCoin(TICKETPRICE);
            ShowTicket();
        }
        else
        {
            this.PostEvent(EventID.ActiveNotEnoughCoin, true);
        }
    }
    public void FreeLottoTicket()
    {
        if (m_FreeTicket <= 0)
        {
            return;
        }
        m_FreeTicket--;
        // The spent ticket is saved at once. OnEnable rereads the stored count, so reopening the
        // panel cannot bring the ticket back.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(FREETICKET, m_FreeTicket);
        ShowTicket();
        MainMenu.Instance.objStarLotto.SetActive(m_FreeTicket > 0);
        MainMenu.Instance.textLottoCount.text = m_FreeTicket.ToString();
        MainMenu.Instance.textLottoCount.gameObject.SetActive(m_FreeTicket > 0);
    }
    void ShowTicket()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.BuySuccess); 
        m_TicketNumber = new int[MAXCOLUMN];
        for (int i = 0; i < MAXCOLUMN; i++)
        {
            // Range with int arguments excludes the upper bound, so each digit is 0 to 9.
            int number = UnityEngine.Random.Range(0, 10);
            lottoNumber[i].number.text = number.ToString();
            m_TicketNumber[i] = number;
        }
        m_CurrentScratch = 0;
        imageTicket.SetActive(true);
        imageTicketToBuy.SetActive(false);

        AchievementControl.instance.ReportValueAchievement(AchievementCategory.LottoPlay);
        GoogleAnalyticsControl.instance.LogEvent(TypeAnalyticsEvent.OtherLog, "Lotto", string.Empty, 0);
    }
    void CompareTicket()
    {
        string myNumber = string.Empty;
        for (int i = 0; i < MAXCOLUMN; i++)
        {
            myNumber += m_TicketNumber[i].ToString();
        }
        // The jackpot depends only on the ticket, not on the lucky number, and pays JACKPOTCOIN
        // (40000).
        if (myNumber == "7777")
        {
            BattleManager.Instance.playerInfo.AddCoin(JACKPOTCOIN);
            SoundManager.Instance.PlayOnShoot(SoundType.Applause3);
            NotifyInfo.Instance.SetInfo(
                  "Congrats! Jackpot winner - You got",
                  JACKPOTCOIN.ToString(),
                  "coins."
                  );
            SoundManager.Instance.PlayOnShoot(SoundType.Applause1);
            GoogleAnalyticsControl.instance.LogEventHaveLevel(TypeAnalyticsEvent.OtherLog, "Jackpot");
            effect.Play();
            return;
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                // Tier i tries runs of length 4, then 3, then 2, and begin slides each run across
                // the ticket. The longest match wins and the return stops after one reward.
                // Example: ticket 1234 against lucky number 9123 fails the length-4 run, then
                // finds 123 at begin 0 and pays 5000.
                int range = MAXCOLUMN - i;//4,3,2
                for (int begin = 0; begin < MAXCOLUMN - range + 1; begin++)
                {
                    string div = string.Empty;
                    for (int j = begin; j < begin + range; j++)
                    {
                        div += m_TicketNumber[j].ToString();
                    }
                    if (m_Result.Contains(div))
                    {
                        BattleManager.Instance.playerInfo.AddCoin(REWARDCOIN[i]);
                        SoundManager.Instance.PlayOnShoot(SoundType.Applause3);
                        NotifyInfo.Instance.SetInfo(
                           "Congrats! You got",
                           REWARDCOIN[i].ToString(),
                           "coins."
                           );

                        // The extra applause plays for 4-digit and 3-digit matches, not for
                        // 2-digit ones.
                        if (i != 2)
                        {
                            SoundManager.Instance.PlayOnShoot(SoundType.Applause2);
                        }
                        GoogleAnalyticsControl.instance.LogEventHaveLevel(TypeAnalyticsEvent.LottoReward, "Reward "+REWARDCOIN[i].ToString());
                        effect.Play();
                        return;
                    }
                }
            }
        }
    }

    public void CheckScratch()
    {
        m_CurrentScratch++;
        // Three scratches made while the tutorial is showing hide it and store the PlayerPrefs
        // key, so it stays hidden on later visits.
        if (m_CurrentScratch>=3 && tutorial.activeInHierarchy)
        {
            PlayerPrefs.SetInt(SCRATCHTUTORIAL, 1);
            tutorial.SetActive(false);
        }
        
        // Once the count reaches MAXCOLUMN*2, which is 8, the ticket is scored and the button for
        // another ticket appears.
        if (m_CurrentScratch >= MAXCOLUMN*2)
        {
            CompareTicket();
            buttonMore.SetActive(true);
        }
    }
}
