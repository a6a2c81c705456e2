/*
 * Displays a time-limited special pack and grants its contents. ShowPack checks the stored
 * deadline for the pack type, creating one on the first showing and hiding the pack if it has
 * passed, then fills pooled item and bonus rows from the SpecialPackConfig entry and sets the
 * price labels. Update keeps the countdown label in step with the stored deadline. ButtonPurchase
 * starts a store purchase of the pack's product. PurchaseSuccess marks the pack bought, applies
 * every item and bonus to player data, and opens the reward panel, which calls back
 * HideByCloseButton when closed.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelSpecialPack : MonoBehaviour, HideParentPanel
{
    public Text txtSaleText, txtPriceText, txtPresentText, txtTimeLimit;
    public TypeSpecialPack typeSpecialPack; 
    public SpecialItemUI itemBundle;
    public SpecialItemUI itemBonus;
    public PanelReward panelReward;

    /// <summary>
    /// Config entry set by ShowPack; ButtonPurchase and PurchaseSuccess read it, so ShowPack must
    /// run first.
    /// </summary>
    private SpecialPack m_SpecialPack;
    private float timeLeftEnd;
    private float timeLeftCurrent;

    /// <summary>
    /// Pools of row clones reused across ShowPack calls, kept separately for items and bonuses.
    /// </summary>
    private List<SpecialItemUI> lstItemBundleUI = new List<SpecialItemUI>();
    private List<SpecialItemUI> lstItemBonusUI = new List<SpecialItemUI>();

    public void ShowPack(TypeSpecialPack typeShow)
    {
        typeSpecialPack = typeShow;
        System.DateTime timeEnd;
        System.DateTime timeNow = System.DateTime.Now;
        // Candidate deadline, the current time plus the configured hours (12 by default); it is
        // stored only when no deadline exists yet.
        timeEnd = timeNow.AddHours((double)SpecialPackConfig.s_Instance.hourTimeEndSpecialPack);
        System.DateTime timeSaved;

        // The first showing saves the deadline. Later showings compare the saved deadline with the
        // current time; a passed deadline hides the panel and records the pack state as Purchased
        // before returning, so the rows are left untouched.
        if (!DataManager.s_Instance.GetTimeLimited(typeShow, out timeSaved))
        {
            DataManager.s_Instance.SetTimeLimited(typeShow, timeEnd);
        }
        else
        {
            if (timeSaved.CompareTo(DateTime.Now) < 0)
            {
                gameObject.SetActive(false);
                DataManager.s_Instance.SetOpenSpecialPack(typeShow, (int)SpecialPackState.Purchased);
                return;
            }

        }

        // Looked up by pack type and kept so that the purchase handlers use the same entry.
        m_SpecialPack = SpecialPackConfig.s_Instance.GetSpecialPack(typeShow);
        
        //TYPE NORMAL
        for (int i = 0; i < lstItemBundleUI.Count; i++)
        {
            lstItemBundleUI[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < lstItemBonusUI.Count; i++)
        {
            lstItemBonusUI[i].gameObject.SetActive(false);
        }

        itemBundle.gameObject.SetActive(false);

        // Rows at an index below the pool size reuse an existing clone; the rest are new clones
        // added to the pool.
        int count = lstItemBundleUI.Count;

        for (int i = 0; i < m_SpecialPack.listSpecialPackItem.Length; i++)
        {
            SpecialPackItem itemSpecialPack = m_SpecialPack.listSpecialPackItem[i];

            // An already-unlocked car gets the amount -2, which SpecialItemUI shows as "Max";
            // SpecialPackItem is a class, so this writes into the shared config entry.
            itemSpecialPack.amount = CheckDoneUnlockCar(itemSpecialPack);

            if (i >= count)
            {
                SpecialItemUI itemBundleClone = Instantiate(itemBundle, itemBundle.transform.parent);
                itemBundleClone.transform.localScale = Vector3.one;
                itemBundleClone.SetData(itemSpecialPack);
                lstItemBundleUI.Add(itemBundleClone);
            }
            else
            {
                lstItemBundleUI[i].SetData(itemSpecialPack);
            }
        }

        //TYPE BONUS

        itemBonus.gameObject.SetActive(false);

        // Bonus rows follow the same pooling, but their amounts are not passed through
        // CheckDoneUnlockCar.
        int countbonus = lstItemBonusUI.Count;

        for (int i = 0; i < m_SpecialPack.listSpecialPackBonus.Length; i++)
        {
            SpecialPackItem itemSpecialPackBonus = m_SpecialPack.listSpecialPackBonus[i];
            if (i >= countbonus)
            {
                SpecialItemUI itemBundleClone = Instantiate(itemBonus, itemBonus.transform.parent);
                itemBundleClone.transform.localScale = Vector3.one;
                itemBundleClone.SetData(itemSpecialPackBonus);
                lstItemBonusUI.Add(itemBundleClone);
            }
            else
            {
                lstItemBonusUI[i].SetData(itemSpecialPackBonus);
            }
        }

        // The initial label counts down from the candidate deadline computed above, not the saved
        // one; Update overwrites it from the stored deadline on each frame.
        TimeSpan ts = timeEnd - DateTime.Now;
        txtTimeLimit.text = Global_Utils.ConvertTime(ts.TotalSeconds);
        // The numeric pack price gets a "$" suffix; the two sale strings are shown as stored.
        txtPriceText.text = m_SpecialPack.pricePack.ToString() + "$";
        txtSaleText.text = m_SpecialPack.priceSale.ToString();

        txtPresentText.text = m_SpecialPack.presentSale.ToString();   
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Each frame re-reads the stored deadline for the current type; if none is stored, the label
    /// is left as it is.
    /// </summary>
    private void Update()
    {
        DateTime timeEnd;
        if (DataManager.s_Instance.GetTimeLimited(typeSpecialPack, out timeEnd))
        {
            TimeSpan ts = timeEnd - DateTime.Now;
            txtTimeLimit.text = Global_Utils.ConvertTime(ts.TotalSeconds);
        }
    }

    public void ButtonPurchase()
    {
        // Uses the product id of the pack loaded by the last ShowPack.
        IAPGame.IAPController.Instance.BuyProductType(m_SpecialPack.typeIAP);
    }

    public void PurchaseSuccess(TypeIAP typeIAP)
    {
        // The pack state is saved before any reward is applied.
        DataManager.s_Instance.SetOpenSpecialPack(typeSpecialPack, (int)SpecialPackState.Purchased);
        List<RewardGiveUI> lstRewardGiveUI_Temp = new List<RewardGiveUI>();

        //Convert to list Reward
        for (int i = 0; i < m_SpecialPack.listSpecialPackItem.Length; i++)
        {
            SpecialPackItem item = m_SpecialPack.listSpecialPackItem[i];
            // The car check must come before ItemAddToData: granting first would unlock the car,
            // and every first-time car would then show as "Max".
            item.amount = CheckDoneUnlockCar(item);
            ItemAddToData(item);
            RewardGiveUI reward = new RewardGiveUI(item.iconImg, null, item.amount, item.isCar);
            lstRewardGiveUI_Temp.Add(reward);
        }

        for (int i = 0; i < m_SpecialPack.listSpecialPackBonus.Length; i++)
        {
            SpecialPackItem item = m_SpecialPack.listSpecialPackBonus[i];
            ItemAddToData(item);
            // Bonus rows are never drawn as cars, whatever their isCar flag.
            RewardGiveUI reward = new RewardGiveUI(item.iconImg, null, item.amount, false);
            lstRewardGiveUI_Temp.Add(reward);
        }

        // This panel is passed as the parent, so closing the reward panel runs HideByCloseButton.
        panelReward.ShowRewardPanel(lstRewardGiveUI_Temp, this);
        SoundManager.Instance.PlayOnShoot(SoundType.BuySuccess);
        NotifyInfo.Instance.SetInfo("You got", m_SpecialPack.namePack.ToString(), "pack", true, true, 0f);

        GoogleAnalyticsControl.instance.LogEventHaveLevel(TypeAnalyticsEvent.SpecialPackPurchaseSuccess,typeIAP.ToString());
    }

    /// <summary>
    /// Applies one item to saved player data by its type. Coin, gem, key and energy totals are also
    /// written to the profile, boosters are stored as the current amount plus the item amount, and
    /// types without a case are ignored.
    /// </summary>
    private void ItemAddToData(SpecialPackItem item)
    {
        switch (item.typeSpecialPack)
        {
            case TypeItemSpecialPack.Coin:
                BattleManager.Instance.playerInfo.AddCoin(item.amount, true, false);

                Profile.Instance.SaveObscured("Coin", (int)BattleManager.Instance.playerInfo.coin);
                break;
            case TypeItemSpecialPack.Gem:
                BattleManager.Instance.playerInfo.AddGem(item.amount);
                Profile.Instance.SaveObscured("Gem", (int)BattleManager.Instance.playerInfo.gem);
                break;
            case TypeItemSpecialPack.BooterShield:
                DataManager.s_Instance.SetAmountBooster(BoosterType.Shield, (int)DataManager.s_Instance.GetAmountBooster(BoosterType.Shield) + item.amount);
                break;
            case TypeItemSpecialPack.BooterSuperWeapon:
                DataManager.s_Instance.SetAmountBooster(BoosterType.SuperWeapon, (int)DataManager.s_Instance.GetAmountBooster(BoosterType.SuperWeapon) + item.amount);
                break;

            case TypeItemSpecialPack.BooterMultiphyPoint:
                DataManager.s_Instance.SetAmountBooster(BoosterType.MultiphyPoint, (int)DataManager.s_Instance.GetAmountBooster(BoosterType.MultiphyPoint) + item.amount);
                break;

            case TypeItemSpecialPack.BooterRecoverFullHP:
                DataManager.s_Instance.SetAmountBooster(BoosterType.RecoverFullHP, (int)DataManager.s_Instance.GetAmountBooster(BoosterType.RecoverFullHP) + item.amount);
                break;
            case TypeItemSpecialPack.BooterX2Stats:
                DataManager.s_Instance.SetAmountBooster(BoosterType.X2Stats, (int)DataManager.s_Instance.GetAmountBooster(BoosterType.X2Stats) + item.amount);
                break;
            case TypeItemSpecialPack.BooterX2Drones:
                DataManager.s_Instance.SetAmountBooster(BoosterType.X2Drones, (int)DataManager.s_Instance.GetAmountBooster(BoosterType.X2Drones) + item.amount);
                break;
            case TypeItemSpecialPack.LuckyWheel:
                MysteryData.SaveCountMystery(MysteryData.GetCountMystery() + item.amount);
                break;
            case TypeItemSpecialPack.Card:
                for (int i = 0; i < item.amount; i++)
                {
                    // Random.Range with ints excludes the maximum, so each card draws typeCard
                    // from 0 to 3 and typePlus from 0 to 7, once per unit of amount.
                    int typeCard = UnityEngine.Random.Range(0, 4);
                    int typePlus = UnityEngine.Random.Range(0, 8);
                    EventController.s_Instance.GiftCard(typeCard, typePlus);
                }
                break;
            case TypeItemSpecialPack.Lotto:
                PanelLotto.AddFreeTicket(item.amount);
                MainMenu.Instance.ShowLottoCount();
                break;
            // Tops keys up to 10 regardless of the item amount; with 7 keys it adds 3, and at 10
            // or more nothing is added or saved.
            case TypeItemSpecialPack.FillKey:
                int energy = 10 - (int)BattleManager.Instance.playerInfo.key;
                if (energy > 0)
                {
                    BattleManager.Instance.playerInfo.AddKey(energy);
                    Profile.Instance.SaveObscured("Key", (int)BattleManager.Instance.playerInfo.key);
                }
                break;
            // The same top-up for energy, up to 5.
            case TypeItemSpecialPack.FillEnergy:
                int energy2 = 5 - (int)BattleManager.Instance.playerInfo.energy;
                if (energy2 > 0)
                {
                    BattleManager.Instance.playerInfo.AddEnergy(energy2);
                    Profile.Instance.SaveObscured("Energy", (int)BattleManager.Instance.playerInfo.energy);
                }
                break;
            // Double coin is index 1 and double exp is index 0; both the JSON list and the static
            // list are flagged before saving.
            case TypeItemSpecialPack.ExtraItemDoubleCoin:
                ExtraItemController.s_Instance.extraItemJson.extraItemList[1].isBought = true;
                ExtraItemController.s_ExtraItemList[1].isBought = true;
                ExtraItemController.s_Instance.SaveDataLocal();
                break;
            case TypeItemSpecialPack.ExtraItemDoubleExp:
                ExtraItemController.s_Instance.extraItemJson.extraItemList[0].isBought = true;
                ExtraItemController.s_ExtraItemList[0].isBought = true;
                ExtraItemController.s_Instance.SaveDataLocal();
                break;
            // The five car types map to car ids 1 to 5 in this order, the same ids
            // CheckDoneUnlockCar tests.
            case TypeItemSpecialPack.CarTitan:
                UnlockCarOrMaxAttribute(1);
                break;
            case TypeItemSpecialPack.CarDestroyer:
                UnlockCarOrMaxAttribute(2);
                break;
            case TypeItemSpecialPack.CarXlighting:
                UnlockCarOrMaxAttribute(3);
                break;
            case TypeItemSpecialPack.CarWarlord:
                UnlockCarOrMaxAttribute(4);
                break;
            case TypeItemSpecialPack.CarTazboTracer:
                UnlockCarOrMaxAttribute(5);
                break;
            // Applies the unlock-or-max rule to ids 1 through 5 in turn.
            case TypeItemSpecialPack.UnlockAllCar:
                for (int i = 1; i <= 5; i++)
                {
                    UnlockCarOrMaxAttribute(i);
                }
                break;
        }
    }

    /// <summary>
    /// Inspector context-menu entry that shows SpecialPack04 for testing.
    /// </summary>
    [ContextMenu("Testing Show")]
    private void ShowPack()
    {
        ShowPack(TypeSpecialPack.SpecialPack04);
    }

    /// <summary>
    /// A locked car is only unlocked; an already unlocked car has main, side, armor and special set
    /// to 10 instead. The upgrade info is saved in both cases.
    /// </summary>
    private void UnlockCarOrMaxAttribute(int car)
    {
        int carID = car;
        if (CarModel.carUpgradeInfoJson.upgradeInfo[carID].unlock != 1)
        {
            CarModel.carUpgradeInfoJson.upgradeInfo[carID].unlock = 1;
        }
        else
        {
            CarModel.carUpgradeInfoJson.upgradeInfo[carID].main = 10;
            CarModel.carUpgradeInfoJson.upgradeInfo[carID].side = 10;
            CarModel.carUpgradeInfoJson.upgradeInfo[carID].armor = 10;
            CarModel.carUpgradeInfoJson.upgradeInfo[carID].special = 10;
        }
        Profile.Instance.SaveCarUpgradeInfo();
    }

    /// <summary>
    /// True only for the five single-car types; UnlockAllCar returns false.
    /// </summary>
    private bool CheckIsCar(TypeItemSpecialPack _type)
    {
        if (_type == TypeItemSpecialPack.CarTitan
            || _type == TypeItemSpecialPack.CarDestroyer
            || _type == TypeItemSpecialPack.CarXlighting
            || _type == TypeItemSpecialPack.CarWarlord
            || _type == TypeItemSpecialPack.CarTazboTracer
            )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shrinks the panel to scale 0 over 0.2 seconds with DOTween and deactivates it when the tween
    /// ends; PanelReward calls this through HideParentPanel.
    /// </summary>
    public void HideByCloseButton()
    {
        transform.DOScale(0, .2f).OnComplete(() => 
        {
            gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Returns the item's amount unchanged, except for a single-car type whose car is already
    /// unlocked, which returns -2; other types, including UnlockAllCar, pass through.
    /// </summary>
    private int CheckDoneUnlockCar(SpecialPackItem specialPackItem)
    {
        int amount = specialPackItem.amount;

        switch (specialPackItem.typeSpecialPack)
        {
            case TypeItemSpecialPack.CarTitan:
                if (CarModel.carUpgradeInfoJson.upgradeInfo[1].unlock == 1)
                {
                    amount = -2;
                }
                break;
            case TypeItemSpecialPack.CarDestroyer:
                if (CarModel.carUpgradeInfoJson.upgradeInfo[2].unlock == 1)
                {
                    amount = -2;
                }
                break;
            case TypeItemSpecialPack.CarXlighting:
                if (CarModel.carUpgradeInfoJson.upgradeInfo[3].unlock == 1)
                {
                    amount = -2;
                }
                break;
            case TypeItemSpecialPack.CarWarlord:
                if (CarModel.carUpgradeInfoJson.upgradeInfo[4].unlock == 1)
                {
                    amount = -2;
                }
                break;
            case TypeItemSpecialPack.CarTazboTracer:
                if (CarModel.carUpgradeInfoJson.upgradeInfo[5].unlock == 1)
                {
                    amount = -2;
                }
                break;
        }

        return amount;
    }
}

public enum TypeItemSpecialPack
{
    Coin,
    Gem,
    BooterShield,
    BooterSuperWeapon,
    BooterMultiphyPoint,
    BooterRecoverFullHP,
    BooterX2Stats,
    BooterX2Drones,
    LuckyWheel,
    Card,
    Lotto,
    FillKey,
    FillEnergy,
    ExtraItemDoubleCoin,
    ExtraItemDoubleExp,
    CarTitan,
    CarDestroyer,
    CarXlighting,
    CarWarlord,
    CarTazboTracer,
    UnlockAllCar,
}

/// <summary>
/// Stored as an int through SetOpenSpecialPack.
/// </summary>
public enum SpecialPackState
{
    NotOpen = 0,
    Open = 1,
    Purchased = 2,
}
