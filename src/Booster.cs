/*
 * A booster card for one type in the upgrade screen. On Start it reads its owned count and sprite
 * from DataManager. It wires the buy button to post ShowPanelBoosterInfo and the select button to
 * post ActiveBoostersShow. The select button is hidden while the owned count is zero.
 */
using ObserverFramework;
using UnityEngine;
using UnityEngine.UI;

public class Booster : MonoBehaviour
{
    public BoosterType boosterType;

    public Text txtNumCurBooster;
    public Image imgBooster;
    public Button btnSelect;
    public Button btnBuy;

    private void Start()
    {
        InitListBoosters();
    }

    private void InitListBoosters()
    {
        BoosterInfo boosterInfoCurrent = DataManager.s_Instance.GetBoosterInfo(boosterType);
        txtNumCurBooster.text = boosterInfoCurrent.numCurBooster.ToString();
        imgBooster.sprite = boosterInfoCurrent.spriteBooster;
        imgBooster.SetNativeSize();

        // The lambda reads the boosterType field when the button is clicked, not when the listener
        // is added.
        btnBuy.onClick.AddListener(() => { OpenPanelBoosterInfo(boosterType); });
        btnSelect.onClick.AddListener(ButtonSelect);

        var amountBooseterCurrent = DataManager.s_Instance.GetAmountBooster(boosterType);
        btnSelect.gameObject.SetActive(amountBooseterCurrent != 0);
        this.PostEvent(EventID.ShowAmountCurrentBooster);
    }

    private void OpenPanelBoosterInfo(BoosterType _boosterType)
    {
        this.PostEvent(EventID.ShowPanelBoosterInfo, _boosterType);
    }

    /// <summary>
    /// Hides this card's select button first, then posts the type. BoosterContainer's listener
    /// moves the stock into a chosen slot and refreshes every card.
    /// </summary>
    public void ButtonSelect()
    {
        btnSelect.gameObject.SetActive(false);
        this.PostEvent(EventID.ActiveBoostersShow, boosterType);
    }
}
