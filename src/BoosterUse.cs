/*
 * In-game button for one chosen booster type. Each press spends one chosen unit stored in
 * DataManager, applies the matching PlayerController effect and logs the use. The button then
 * locks for timeWaitForNext seconds while Update drains the imgBGOff fill from 1 toward 0.
 * OnEnable resets the lock and the fill.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Những Booster được sử dụng trong Game
/// </summary>
public class BoosterUse : BoosterChosen
{
    public Image imgBGOff;
    public Button btnUse;

    private float m_CountTime;


    private void OnEnable()
    {
        m_CountTime = 0;
        btnUse.interactable = true;
        imgBGOff.fillAmount = 0;
        imgBGOff.gameObject.SetActive(false);
    }

    private void Start()
    {
        btnUse.onClick.AddListener(ExecuteUseBooster);
    }

    public void ExecuteUseBooster()
    {
        ObscuredInt amountBoosterSelects = DataManager.s_Instance.GetAmountBoosterChosen(boosterType);

        // With no chosen units left, the press changes nothing.
        if (amountBoosterSelects <= 0)
        {
            return;
        }

        imgBGOff.gameObject.SetActive(true);
        btnUse.interactable = false;
        FunctionOfBooster(boosterType);
        amountBoosterSelects--;
        txtNumCurBooster.text = amountBoosterSelects.ToString();
        // Two timers share the same wait: Update animates the fill from m_CountTime, and the
        // coroutine re-enables the button.
        m_CountTime = m_TimeWaitForNext;
        DataManager.s_Instance.SetAmountBoosterChosen(boosterType, amountBoosterSelects);
        StartCoroutine(ActiveButton(m_TimeWaitForNext));
        // Deactivating the object stops its coroutines, so the button stays locked until OnEnable
        // resets it.
        if (amountBoosterSelects == 0)
        {
            gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        if (m_CountTime > 0)
        {
            m_CountTime -= Time.deltaTime;
            // Example: with a 10 s wait, after 4 s the fill is 0.6.
            imgBGOff.fillAmount = m_CountTime / m_TimeWaitForNext;
        }
    }

    IEnumerator ActiveButton(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        imgBGOff.gameObject.SetActive(false);
        btnUse.interactable = true;
    }

    /// <summary>
    /// Logs the use as World Boss or Endless Game with the player level, then applies the effect
    /// for the type. Any type that no case matches still raises totalUseBooster.
    /// </summary>
    private void FunctionOfBooster(BoosterType _boosterType)
    {
        if (BattleManager.Instance.WorldBoss)
            GoogleAnalyticsControl.instance.LogEvent(TypeAnalyticsEvent.BoosterUse, "World Boss",
                _boosterType.ToString(),
                BattleManager.Instance.GetPlayerLevel());
        else
            GoogleAnalyticsControl.instance.LogEvent(TypeAnalyticsEvent.BoosterUse, "Endless Game",
                _boosterType.ToString(),
                BattleManager.Instance.GetPlayerLevel());
        switch (_boosterType)
        {
            case BoosterType.Shield:
                PlayerController.Instance.BoosterShield();
                break;
            case BoosterType.X2Stats:
                PlayerController.Instance.BoosterX2Stats();
                break;
            case BoosterType.SuperWeapon:
                PlayerController.Instance.BoosterSuperWeapon();
                break;
            case BoosterType.X2Drones:
                PlayerController.Instance.BoosterX2Drones();
                break;
            case BoosterType.RecoverFullHP:
                PlayerController.Instance.BoosterRecoverFullHP();
                break;
            case BoosterType.MultiphyPoint:
                PlayerController.Instance.BoosterMultiPoint();
                break;
            default:
                break;
        }

        PlayerController.Instance.totalUseBooster++;
    }
}
