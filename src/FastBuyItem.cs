/*
 * Pre-game panel for three quick items: boost, magnet and score multiplier. Ticking an item spends
 * a free count saved in ObscuredPrefs, or, when none is left, its gem price of 1, 5 or 10.
 * Unticking refunds one or the other. On enable it reloads the free counts, rebuilds
 * dicFastItemData and shows free or gem badges. StartPlayGame applies the ticked items to
 * PlayerController and clears the ticks.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using ObserverFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component này chỉ sử dụng để hiển thị giao diện Fast Buy Item.
/// Đồng thời thực hiện logic Purchase Item khi Buy Fast Item
/// </summary>
public class FastBuyItem : MonoBehaviour
{
    #region Object manager

    public GameObject panelFastItem;
    public GameObject panelUseBooster;

    #endregion

    #region Item manager

    public Dictionary<ItemEnum, int> dicFastItemData;

    /// <summary>
    /// List chỉ có 3 item: Life up, Magnet, MulFactor
    /// </summary>
    public InfoFastItem[] listFastItem;

    /// <summary>
    /// Gem price for list index 0, 1 and 2; LoadDataItem copies it into each item.
    /// </summary>
    int[] arrGem = new[] { 1, 5, 10 };
    /// <summary>
    /// Free counts and their ObscuredPrefs keys, filled by LoadMesteryData in list order.
    /// </summary>
    int[] arrCountItemFree = new int[3];
    string[] arrKeySaveFree = new string[3];

    /// <summary>
    /// Index 0 is Selected, 1 is UnSelect
    /// </summary>
    public Texture[] texturesSelectItem;

    public Sprite bgNormal;
    public Sprite bgChoose;

    int countBoost;
    int countMagnet;
    int countMulfactor;

    #endregion

    void OnEnable()
    {
        // The counts must load before LoadDataItem copies them into the items, and before the
        // dictionary drives LoadImgFree's badges.
        panelFastItem.SetActive(true);
        LoadMesteryData();
        LoadDataItem();
        UpdateDicMysteryData();
        LoadImgFree();
    }

    #region Fast buy an Item.

    public void BuyItemBoost()
    {
        int index = 0;
        ButtonClickChooseItem(listFastItem[index]);
    }

    public void BuyMagnet()
    {
        int index = 1;
        ButtonClickChooseItem(listFastItem[index]);
    }

    public void BuyKillScore()
    {
        int index = 2;
        ButtonClickChooseItem(listFastItem[index]);
    }

    #endregion

    #region Logic For Item

    public void StartPlayGame()
    {
        panelFastItem.SetActive(false);
        panelUseBooster.SetActive(true);

        // Each ticked item is applied as the matching pickup. The magnet also sets
        // isUseItemMagnet.
        if (listFastItem[0].objTickBuy.activeSelf) PlayerController.Instance.ProcessReceivePickUp(PickUpType.Immortal, null);
        if (listFastItem[1].objTickBuy.activeSelf)
        {
            //user item magnet
            PlayerController.Instance.isUseItemMagnet = true;
            PlayerController.Instance.ProcessReceivePickUp(PickUpType.Magnet, null);
        }
        if (listFastItem[2].objTickBuy.activeSelf)
        {
            // The default is set back to 1 when the score item is not ticked, so a 2 from an
            // earlier start does not remain.
            PlayerController.Instance.mulFactorDefault = 2;
            PlayerController.Instance.ProcessReceivePickUp(PickUpType.ScoreX2, null);
        }
        else PlayerController.Instance.mulFactorDefault = 1;

        // Unticks every item so the panel starts empty next time.
        foreach (var item in listFastItem)
        {
            item.objTickBuy.SetActive(false);
            item.bg.texture = texturesSelectItem[0];
        }

        UITopPlayerInfo.s_Instance.gameObject.SetActive(false);
    }

    #endregion

    #region Main Logic

    /// <summary>
    /// Toggles one item. Ticking first uses a free count, saving the decrement and reloading.
    /// Without a free count it spends gems if the balance covers priceGem, or else posts
    /// ActiveNotEnoughGem. Unticking refunds based on the badge shown: gems when the free badge is
    /// hidden, otherwise one free count.
    /// </summary>
    void ButtonClickChooseItem(InfoFastItem item)
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);

        if (item.objTickBuy.activeSelf == false)
        {
            //check count
            if (item.countFree > 0)
            {
                item.objTickBuy.SetActive(true);
                item.bg.texture = texturesSelectItem[1];
                SubKeyFree_Save(item, 1);
                LoadMesteryData();
                LoadDataItem();
            }
            else
            {
                // buy item
                if ((int)BattleManager.Instance.playerInfo.gem >= item.priceGem)
                {
                    item.objTickBuy.SetActive(true);
                    item.bg.texture = texturesSelectItem[1];
                    BattleManager.Instance.playerInfo.SubGem(item.priceGem);
                }
                else this.PostEvent(EventID.ActiveNotEnoughGem, true);
            }
        }
        else
        {
            item.objTickBuy.SetActive(false);
            item.bg.texture = texturesSelectItem[0];

            if (item.objImageFree.activeSelf == false)
            {
                item.objImageGem.SetActive(true);
                BattleManager.Instance.playerInfo.AddGem(item.priceGem);
            }
            else
            {
                AddKeyFree_Save(item, 1);
                LoadMesteryData();
                LoadDataItem();
            }
        }
    }

    /// <summary>
    /// Khi user set used list item
    /// </summary>
    public void UpdateDicMysteryData()
    {
        // Rebuilt in Boost, Magnet, Mulfactor order. LoadImgFree walks the entries by position to
        // pair them with list indices 0 to 2.
        dicFastItemData = new Dictionary<ItemEnum, int>();
        dicFastItemData.Clear();
        dicFastItemData.Add(ItemEnum.Boost, countBoost);
        dicFastItemData.Add(ItemEnum.Magnet, countMagnet);
        dicFastItemData.Add(ItemEnum.Mulfactor, countMulfactor);
    }

    void LoadMesteryData()
    {
        countBoost = ObscuredPrefs.GetInt("CountBoost");
        countMagnet = ObscuredPrefs.GetInt("CountMagnet");
        countMulfactor = ObscuredPrefs.GetInt("CountMulfactor");

        arrCountItemFree[0] = countBoost;
        arrCountItemFree[1] = countMagnet;
        arrCountItemFree[2] = countMulfactor;

        arrKeySaveFree[0] = "CountBoost";
        arrKeySaveFree[1] = "CountMagnet";
        arrKeySaveFree[2] = "CountMulfactor";
    }

    void LoadImgFree()
    {
        int i = 0;
        foreach (var item in dicFastItemData)
        {
            // Any free count above zero shows the free badge; otherwise the gem badge.
            if (item.Value > 0)
            {
                listFastItem[i].objImageFree.SetActive(true);
                listFastItem[i].objImageGem.SetActive(false);
            }
            else
            {
                listFastItem[i].objImageFree.SetActive(false);
                listFastItem[i].objImageGem.SetActive(true);
            }
            i++;
        }
    }

    void SaveItemData()
    {
        // Uses the same keys that LoadMesteryData reads and that the items store as keySaveFree.
        ObscuredPrefs.SetInt("CountBoost", countBoost);
        ObscuredPrefs.SetInt("CountMagnet", countMagnet);
        ObscuredPrefs.SetInt("CountMulfactor", countMulfactor);
    }

    /// <summary>
    /// Load data UI
    /// </summary>
    void LoadDataItem()
    {
        // Indexes three-element arrays, so the list must hold no more than three items.
        for (int i = 0; i < listFastItem.Length; i++)
        {
            listFastItem[i].priceGem = arrGem[i];
            listFastItem[i].countFree = arrCountItemFree[i];
            listFastItem[i].txtCountFree.text = listFastItem[i].countFree.ToString();
            listFastItem[i].keySaveFree = arrKeySaveFree[i];
        }
    }

    /// <summary>
    /// Adds the amount to the item's free count and saves it under the item's key. Callers then
    /// reload so the arrays and labels match.
    /// </summary>
    void AddKeyFree_Save(InfoFastItem item, int index)
    {
        item.countFree += index;
        ObscuredPrefs.SetInt(item.keySaveFree, item.countFree);
    }

    void SubKeyFree_Save(InfoFastItem item, int index)
    {
        item.countFree -= index;
        ObscuredPrefs.SetInt(item.keySaveFree, item.countFree);
    }

    #endregion
}
