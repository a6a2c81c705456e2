/*
 * Shop panel for bundle packs. Init runs once: it fills the special bundle item, adds one clone
 * per normal group from BundlePackConfig, tints the gift icons, marks sold-out bundles and applies
 * the Christmas theme when eventXmas is non-zero. PurchaseSuccess receives the purchased IAP type,
 * finds the matching bundle, grants its contents (boosters through DataManager, coins and gems
 * through the player info, a paint colour or a car), records the purchase and checks the limit
 * again. The reward popup then lists the contents, and its Done button appears after four seconds.
 * Hide sends the bundle pack data to BackupManager.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelBundlePack : PanelMenuTransition
{
    public BundlePackItem objItemBundleSpecial;
    public BundlePackItem objItemBundle;

    List<BundlePackItem> m_listBundle = new List<BundlePackItem>();

    public GameObject panelReward;
    public GroupItem[] listRewardItem;
    public GameObject btnDone;
    public GameObject bgBlack;
    public GameObject panelInfo;

    float m_EffectPanel = 0.2f;
    public Color[] lstColorGift;
    public Sprite maskGiftClose;
    public Sprite giftOpen;
    public Sprite maskGiftOpen;

    [Header("Theme Christmas")]
    public Image[] lstThemeChristmas;
    public Sprite myTitleSpecial;
    public Sprite myTitleReward;

    /// <summary>
    /// Set on the first Init call so that later calls return at once and no duplicate clones are
    /// made.
    /// </summary>
    bool m_IsLoaded = false;

    // Use this for initialization
    void Start()
    {
        Init();
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        // The reward popup is closed each time the panel opens, so rewards from an earlier
        // purchase are not shown again.
        panelReward.SetActive(false);
    }

    void Init()
    {
        if (m_IsLoaded) return;
        m_IsLoaded = true;
        #region init Sepcial Bundle and normal bundle

        objItemBundleSpecial.gameObject.SetActive(true);
        // The special bundle uses the item placed in the scene rather than a clone, and it is
        // always the first entry of m_listBundle.
        BundleGroup tmpBundleSpecial = SingletonSingle<BundlePackConfig>.s_Instance.bundleSpecial;
        SetGiftData(tmpBundleSpecial);
        objItemBundleSpecial.Init(tmpBundleSpecial);
        m_listBundle.Add(objItemBundleSpecial);
        // The normal-bundle template is hidden; only its clones, parented next to it, appear in
        // the list.
        objItemBundle.gameObject.SetActive(false);
        CheckPurchaseLimit(objItemBundleSpecial, tmpBundleSpecial);

        for (int i = 0; i < SingletonSingle<BundlePackConfig>.s_Instance.listBundleGroup.Length; i++)
        {
            BundleGroup tmpBundle = SingletonSingle<BundlePackConfig>.s_Instance.listBundleGroup[i];
            SetGiftData(tmpBundle);
            BundlePackItem itemBundlePack = Instantiate(objItemBundle, Vector3.zero, Quaternion.identity);
            itemBundlePack.Init(tmpBundle);
            CheckPurchaseLimit(itemBundlePack, tmpBundle);
            // After instantiating, the clone is moved under the template's parent and its local
            // scale and position are reset, so the parent layout places it.
            itemBundlePack.transform.SetParent(objItemBundle.transform.parent);
            itemBundlePack.transform.localScale = Vector3.one;
            itemBundlePack.transform.localPosition = Vector3.zero;
            itemBundlePack.gameObject.SetActive(true);
            m_listBundle.Add(itemBundlePack);
            // With the event on, the first normal bundle gets every snow effect except the last
            // one, the middle bundle (index Length / 2) gets the second-to-last, and the final
            // bundle gets the last. Example with 5 groups: i = 0, 2 and 4. With 2 groups, Length /
            // 2 and Length - 1 are both 1, and the earlier else-if wins, so that bundle gets only
            // the second-to-last effect.
            if (PlayFabsControl.s_Instance.eventXmas != 0)
            {
                if (i == 0)
                {
                    for (int j = 0; j < itemBundlePack.lstEffectSnow.Length - 1; j++)
                    {
                        itemBundlePack.lstEffectSnow[j].gameObject.SetActive(true);
                    }
                }
                else if (i == SingletonSingle<BundlePackConfig>.s_Instance.listBundleGroup.Length / 2)
                {
                    itemBundlePack.lstEffectSnow[itemBundlePack.lstEffectSnow.Length - 2].gameObject.SetActive(true);
                }
                else if (i == SingletonSingle<BundlePackConfig>.s_Instance.listBundleGroup.Length - 1)
                {
                    itemBundlePack.lstEffectSnow[itemBundlePack.lstEffectSnow.Length - 1].gameObject.SetActive(true);
                }
            }
        }

        LoadThemeChristmas();

        #endregion init Sepcial Bundle and normal bundle
    }

    public void ButtonDone()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        // Done closes the whole panel and also hides the shared character on NotifyInfo.
        gameObject.SetActive(false);
        NotifyInfo.Instance.character.SetActive(false);
    }

    public void ButtonHideReward()
    {
        bgBlack.SetActive(false);
        // Only the scale is tweened down; panelReward stays active at zero scale until ShowPanel
        // turns it off.
        panelReward.transform.DOScale(Vector3.zero, m_EffectPanel);
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
    }

    public void ButtonInfo()
    {
        panelInfo.transform.localScale = Vector3.zero;
        panelInfo.SetActive(true);
        bgBlack.SetActive(true);
        panelInfo.transform.DOScale(Vector3.one, m_EffectPanel);
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
    }

    public void ButtonHideInfo()
    {
        // The backdrop and the info panel are turned off only once the shrink tween has finished.
        Tweener tweener = panelInfo.transform.DOScale(Vector3.zero, m_EffectPanel);
        tweener.OnComplete(() =>
        {
            bgBlack.SetActive(false);
            panelInfo.SetActive(false);
        });
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
    }

    #region set data reward

    public override void Hide()
    {
        base.Hide();
        // Runs after the base Hide, so the purchase counts recorded while the panel was open are
        // sent with the bundle data.
        BackupManager.instance.SubmitData<BundlePackDataModel>();
    }

    public void PurchaseSuccess(TypeIAP typeIAPSuccess)
    {
        SoundManager.Instance.PlayOnShoot(SoundType.BuySuccess);
        for (int i = 0; i < m_listBundle.Count; i++)
        {
            // Only the first bundle with a matching IAP type is granted; the break stops the
            // search there.
            if (m_listBundle[i].bundleGroup.typeIAP == typeIAPSuccess)
            {
                PurchaseSuccessBundle(m_listBundle[i].bundleGroup.listBundleCollect);
                NotifyInfo.Instance.SetInfo("You got", m_listBundle[i].bundleGroup.name, "pack", true, false);
                // The purchase is recorded before CheckPurchaseLimit, so the limit check sees the
                // new count and can disable the button right away.
                DataManager.s_Instance.AddDataBundlePackBuy(m_listBundle[i].bundleGroup.name);
                CheckPurchaseLimit(m_listBundle[i], m_listBundle[i].bundleGroup);

                GoogleAnalyticsControl.instance.LogEvent(TypeAnalyticsEvent.BundlePackSuccess, typeIAPSuccess.ToString());
                break;
            }
        }
    }

    void PurchaseSuccessBundle(BundleCollect[] listBundle)
    {
        // Done stays hidden until IE_ShowButtonDone turns it on again four seconds later.
        btnDone.SetActive(false);
        for (int i = 0; i < listBundle.Length; i++)
        {
            BundleCollect itemBundle = listBundle[i];
            #region add local data to data
            // Booster gifts listed in lstBundleGift are added to storage for every collect entry,
            // before and regardless of that entry's own type.
            AddToDataGift(itemBundle);
            #endregion add local data to data
            #region give reward from bundle
            switch (itemBundle.typeBundle)
            {
                case TypeBundlePack.Coin:
                    BattleManager.Instance.playerInfo.AddCoin(itemBundle.valueReward, true, false);
                    // Coins are written to Profile right after AddCoin; the gem branch has no save
                    // step here.
                    Profile.Instance.SaveObscured("Coin",(int) BattleManager.Instance.playerInfo.coin);
                    break;
                case TypeBundlePack.Gem:
                    BattleManager.Instance.playerInfo.AddGem(itemBundle.valueReward);
                    break;
                case TypeBundlePack.GiftBooster:
                    // GiftBooster and GiftDrone grant nothing in this switch; booster contents
                    // have already been added by AddToDataGift above.
                    break;
                case TypeBundlePack.GiftDrone:
                    break;
                case TypeBundlePack.GiftPaintCar:
                    {
                        // The paint gift always unlocks this one colour, then saves the whole
                        // unlock table.
                        CarColorEnum colorEnum = CarColorEnum.ChristmasGreenSnow;
                        CarModel.s_CarColorUnlock[(int)colorEnum] = true;
                        Profile.Instance.SaveUnlockColor();
                    }
                    break;
                case TypeBundlePack.GiftNewCar:
                    {
                        PurchaseCarChristmasSuccess();
                    }
                    break;
            }

            #endregion give reward from bundle
        }
        SetListRewardToUI(listBundle);
        panelReward.transform.localScale = Vector3.zero;
        panelReward.SetActive(true);
        panelReward.transform.DOScale(Vector3.one, m_EffectPanel);
        bgBlack.SetActive(true);
        StartCoroutine(IE_ShowButtonDone());
    }

    void SetListRewardToUI(BundleCollect[] lstReward)
    {
        List<BundleCollect> lst = new List<BundleCollect>();
        for (int i = 0; i < lstReward.Length; i++)
        {
            BundleCollect bundle = lstReward[i];
            if (bundle.typeBundle == TypeBundlePack.GiftBooster)
            {
                // A booster gift holding more than four entries is shown as two cards, one with
                // the first four entries and one with the rest; 6 entries give cards of 4 and 2.
                // Both cards get new lists of their own, so the original bundle's list is left
                // unchanged.
                if (bundle.lstBundleGift.Count > 4)
                {
                    BundleCollect b1 = BundleCollect.Clone(bundle);
                    BundleCollect b2 = BundleCollect.Clone(bundle);
                    b1.lstBundleGift = new List<BundleGift>();
                    b2.lstBundleGift = new List<BundleGift>();
                    for (int j = 0; j < 4; j++)
                    {
                        b1.lstBundleGift.Add(bundle.lstBundleGift[j]);
                    }
                    for (int j = 4; j < bundle.lstBundleGift.Count; j++)
                    {
                        b2.lstBundleGift.Add(bundle.lstBundleGift[j]);
                    }
                    lst.Add(b1);
                    lst.Add(b2);
                }
                else
                {
                    lst.Add(bundle);
                }
            }
            else
            {
                lst.Add(bundle);
            }
        }
        // Reward slots past the end of lst are hidden, and entries past the number of slots are
        // not shown.
        for (int i = 0; i < listRewardItem.Length; i++)
        {
            if (i >= lst.Count)
            {
                listRewardItem[i].gameObject.SetActive(false);
            }
            else
            {
                listRewardItem[i].gameObject.SetActive(true);
                listRewardItem[i].SetInfo(lst[i]);
            }
        }
    }

    IEnumerator IE_ShowButtonDone()
    {
        yield return new WaitForSeconds(4);
        btnDone.SetActive(true);
    }

    #endregion set data reward

    #region support function

    void SetGiftData(BundleGroup bundleGroup)
    {
        for (int j = 0; j < bundleGroup.listBundleCollect.Length; j++)
        {
            BundleCollect itemBundle = bundleGroup.listBundleCollect[j];
            // Every entry gets the same closed and open gift sprites. The mask colour is picked by
            // gift type from indexes 0 to 3, so lstColorGift needs four colours; other types keep
            // the mask colour they already have.
            itemBundle.myIconNumMaskColor = maskGiftClose;
            itemBundle.myIconGiftOpen = giftOpen;
            itemBundle.myIconGiftOpenMask = maskGiftOpen;

            switch (itemBundle.typeBundle)
            {
                case TypeBundlePack.GiftBooster:
                    itemBundle.myMaskColor = lstColorGift[0];
                    break;
                case TypeBundlePack.GiftPaintCar:
                    itemBundle.myMaskColor = lstColorGift[1];
                    break;
                case TypeBundlePack.GiftDrone:
                    itemBundle.myMaskColor = lstColorGift[2];
                    break;
                case TypeBundlePack.GiftNewCar:
                    itemBundle.myMaskColor = lstColorGift[3];
                    break;
            }
        }
    }

     void CheckPurchaseLimit(BundlePackItem bundleUI, BundleGroup bundleGroup)
    {
        // At or above the limit, the buy button is disabled and its price text reads "Received";
        // below it, only the button is re-enabled and the price text is left as it is.
        if (DataManager.s_Instance.GetDatabundlePackBuy(bundleGroup.name) >= bundleGroup.purchaseLimit)
        {
            bundleUI.btnBuy.interactable = false;
            bundleUI.txtPrice.text = "Received";
        }
        else bundleUI.btnBuy.interactable = true;
    }

    void AddToDataGift(BundleCollect bundle)
    {
        if (bundle.lstBundleGift.Count != 0)
        {

            for (int i = 0; i < bundle.lstBundleGift.Count; i++)
            {
                switch (bundle.lstBundleGift[i].typeBundle)
                {
                    case TypeBundlePack.BooterMultiphyPoint:
                        // Each booster case reads the stored amount, casts it to int, adds
                        // valueReward and writes the sum back: a stored 3 plus a reward of 2 gives
                        // 5. Gift types not listed here are ignored.
                        DataManager.s_Instance.SetAmountBooster(BoosterType.MultiphyPoint,(int) DataManager.s_Instance.GetAmountBooster(BoosterType.MultiphyPoint) + bundle.lstBundleGift[i].valueReward);
                        break;
                    case TypeBundlePack.BooterRecoverFullHP:
                        DataManager.s_Instance.SetAmountBooster(BoosterType.RecoverFullHP, (int)DataManager.s_Instance.GetAmountBooster(BoosterType.RecoverFullHP) + bundle.lstBundleGift[i].valueReward);
                        break;
                    case TypeBundlePack.BooterShield:
                        DataManager.s_Instance.SetAmountBooster(BoosterType.Shield, (int)DataManager.s_Instance.GetAmountBooster(BoosterType.Shield) + bundle.lstBundleGift[i].valueReward);
                        break;
                    case TypeBundlePack.BooterSuperWeapon:
                        DataManager.s_Instance.SetAmountBooster(BoosterType.SuperWeapon, (int)DataManager.s_Instance.GetAmountBooster(BoosterType.SuperWeapon) + bundle.lstBundleGift[i].valueReward);
                        break;
                    case TypeBundlePack.BooterX2Drones:
                        DataManager.s_Instance.SetAmountBooster(BoosterType.X2Drones, (int)DataManager.s_Instance.GetAmountBooster(BoosterType.X2Drones) + bundle.lstBundleGift[i].valueReward);
                        break;
                    case TypeBundlePack.BooterX2Stats:
                        DataManager.s_Instance.SetAmountBooster(BoosterType.X2Stats, (int)DataManager.s_Instance.GetAmountBooster(BoosterType.X2Stats) + bundle.lstBundleGift[i].valueReward);
                        break;
                    default:
                        break;
                }
            }
        }
    }

    #region christmas thems UI change
    void LoadThemeChristmas()
    {
        // With the event on, every theme image is activated. Otherwise the first three images get
        // the regular title sprites and the images from index 3 on are hidden, so the array needs
        // at least three entries.
        if (PlayFabsControl.s_Instance.eventXmas != 0)
        {
            for (int i = 0; i < lstThemeChristmas.Length; i++)
            {
                lstThemeChristmas[i].gameObject.SetActive(true);
            }
        }
        else
        {
            lstThemeChristmas[0].sprite = myTitleSpecial;
            lstThemeChristmas[1].sprite = myTitleReward;
            lstThemeChristmas[2].sprite = myTitleSpecial;
            for (int i = 3; i < lstThemeChristmas.Length; i++)
            {
                lstThemeChristmas[i].gameObject.SetActive(false);
            }
        }
    }
    #endregion

    /// <summary>
    /// Buy new car x-mas theme.
    /// </summary>
    void PurchaseCarChristmasSuccess(){
        // Unlocks car 8 and, if that one is already unlocked, unlocks car 7 instead without
        // checking it first. The save and the analytics event use whichever index was set.
        int carNum = 8;
        if (CarModel.carUpgradeInfoJson.upgradeInfo[carNum].unlock != 1)
        {
            CarModel.carUpgradeInfoJson.upgradeInfo[carNum].unlock = 1;
        }
        else
        {
            carNum = 7;
            CarModel.carUpgradeInfoJson.upgradeInfo[carNum].unlock = 1;
        }
        Profile.Instance.SaveCarUpgradeInfo();
        GoogleAnalyticsControl.instance.LogEvent(TypeAnalyticsEvent.CarUnlock, CarModelGroup.s_CurrentGroup.carList[carNum].carInfo.name);
    }
    #endregion support function
}
