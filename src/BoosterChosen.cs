/*
 * Base for a slot that displays one chosen booster. Init hides the icon. InitListBoosters binds
 * the slot to a type, shows its sprite and its chosen amount from DataManager, and caches its
 * cooldown for subclasses.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterChosen : MonoBehaviour
{
    public BoosterType boosterType;

    public Text txtNumCurBooster;
    public Image imgBooster;

    protected float m_TimeWaitForNext;

    public virtual void Init()
    {
        imgBooster.gameObject.SetActive(false);
    }

    public virtual void InitListBoosters(BoosterType _boosterType)
    {
        BoosterInfo boosterInfoCurrent = DataManager.s_Instance.GetBoosterInfo(_boosterType);

        boosterType = _boosterType;
        imgBooster.sprite = boosterInfoCurrent.spriteBooster;
        imgBooster.gameObject.SetActive(true);
        imgBooster.SetNativeSize();

        var amountBoosterSelect = DataManager.s_Instance.GetAmountBoosterChosen(boosterType);
        txtNumCurBooster.text = amountBoosterSelect.ToString();
        // Kept for subclasses; BoosterUse uses it as the lock time after each use.
        m_TimeWaitForNext = boosterInfoCurrent.timeWaitForNext;
    }
}
