/*
 * Runs the car upgrade screen for the selected car. The car has four tracks (main, armor, side,
 * special), read from and written to
 * CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel] and capped at level 10. A
 * Btn* handler picks m_UpgradeType and opens the detail popup. BtnBuy then calls the matching Buy
 * method, notifies BattleManager, reloads next-level prices and redraws through UpdateUI. Side and
 * special pay gems for their first level and coins after that; main and armor pay coins.
 * m_IsUpgrade marks a purchase made since enable, so leaving by the back button or the car, pickup
 * or extra-item panels submits car and currency backups.
 */
using ObserverFramework;
using UnityEngine;
using UnityEngine.UI;

public class Upgrade : MonoBehaviour
{
    /// <summary>
    /// Selects which sub-panel Init opens when the screen starts. Default opens none and resets
    /// CarShop.s_ShowCar.
    /// </summary>
    public enum Panel
    {
        Default,
        PainShop,
        CarShop,
        PickupShop,
        ExtraItemShop,
        Limit
    }

    /// <summary>
    /// Being static, it keeps its value across scene loads; Init reads it from Start.
    /// </summary>
    public static Panel s_OpenShop = Panel.Default;
    public GameObject panelUpgrade, panelPaintShop, panelCarShop, panelPickupUpgrade,panelExtraItem;
    public UpgradeAchievement[] achivementList;
    public Text WeaponName, Description, Price;

    public Image IconMainWeapon, IconSideWeapon, IconArmor, IconTurret;
    public Button BuyButton;
    public GameObject LevelWeapon;
    /// <summary>
    /// Track shown in the detail popup. None makes UpdatePopUpUpgradeUI return at once and makes
    /// BtnBuy buy nothing.
    /// </summary>
    WeaponEnum m_UpgradeType = WeaponEnum.None;
    /// <summary>
    /// Next-level data for each track, filled by SetNextUpgradeInfo. A null entry leaves the popup
    /// price as Done.
    /// </summary>
    private Weapon m_NextMainWeaponInfo, m_NextSideWeaponInfo, m_NextArmorInfo, m_NextTurretInfo;
    public static Upgrade Instance;
    public Animator animPanelUpgrade,animPanelDetail,labelExtraItemAnim;
    public Sprite enableLevel, disableLevel;
    /// <summary>
    /// Currency icons beside the price. Each Btn and Buy method that touches them shows exactly
    /// one: the gem for a level-0 side or special track, otherwise the coin.
    /// </summary>
    public GameObject imgCoin, imgGem;
    public Image iconMainBullet;
    public Sprite[] listSpriteMainBullet;

    public CarModelGroup carGroup;
    public CarModel carModelCurrent;
    /// <summary>
    /// Set by each successful purchase and cleared on enable. It controls whether backups are
    /// submitted when the player leaves.
    /// </summary>
    private bool m_IsUpgrade = false;

    public static Upgrade GetInstance
    {
        get
        {
            return Instance;
        }
    }


    void Awake()
    {
        // The last Upgrade to wake becomes the shared instance that Instance and GetInstance
        // return.
        Instance = this;
    }

    public ObjectToDeactive objectToDeactive;
    /// <summary>
    /// Rebuilds the current car model and copies its turret, armor and side-weapon sprites into the
    /// upgrade icons.
    /// </summary>
    public void UpdateMapToCarUI()
    {
        carModelCurrent = carGroup.Init(true, false, true,false,true,false);
        {
            // InitSprite runs before the renderer's sprite is read, so the icon gets the
            // initialised sprite.
            var sprFormBuilderComponent = carModelCurrent.turret.GetComponent<SpriteFromAssetBunlde>();
            if (sprFormBuilderComponent != null)
                sprFormBuilderComponent.InitSprite();
        }
        IconTurret.sprite = carModelCurrent.turret.spriteRender.sprite;
        var levelArmor = CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].armor;
        // Clamped to the last armor visual. With armor level 10 and six armorLevel objects, index
        // 5 is used.
        levelArmor = Mathf.Min(carModelCurrent.armorLevel.Length - 1, levelArmor);
        {
            var sprFormBuilderComponent = carModelCurrent.armorLevel[levelArmor].GetComponent<SpriteFromAssetBunlde>();
            if (sprFormBuilderComponent != null)
                sprFormBuilderComponent.InitSprite();
        }
        IconArmor.sprite = carModelCurrent.armorLevel[levelArmor].GetComponent<SpriteRenderer>().sprite;
        IconSideWeapon.sprite = carModelCurrent.sideWeaponSprite[0].sprite;
    }
    void Start()
    {
        Init();
        GoogleAnalyticsControl.instance.LogScreen(ScreenLog.UpgradeCar);
    }

    void OnEnable()
    {
        // Reset on each enable, so only purchases made during this visit lead to backup submits.
        m_IsUpgrade = false;
    }


    void Init()
    {
        // The top bar is optional. When present it is shown with its not-enough-coin panel closed.
        if (UITopPlayerInfo.s_Instance) {
            UITopPlayerInfo.s_Instance.gameObject.SetActive(true);
            UITopPlayerInfo.s_Instance.panelNotEnoughCoin.SetActive (false);
        }

        UpdateUI();
        animPanelUpgrade.Play("Open");
        
        if (s_OpenShop == Panel.PainShop)
        {
            BtnShowPaintShop();
        }
        else if (s_OpenShop == Panel.CarShop)
        {
            BtnShowCarShop();
        }
        else if (s_OpenShop == Panel.PickupShop)
        {
            ShowPickUpUpgrade();
        }
        else if (s_OpenShop == Panel.ExtraItemShop)
        {
            ShowExtraItemPanel();
        }
        else
        {
            // When no shop is requested, the car shop's selection is set to -1.
            CarShop.s_ShowCar = -1;
        }
    }

    void SetNextUpgradeInfo()
    {
        // Each lookup asks for the current level + 1; for example, main level 3 fetches level 4's
        // cost. These must be refreshed after every purchase, which BtnBuy does.
        m_NextMainWeaponInfo = DataManager.s_Instance.GetUpgradeInfoValue(WeaponEnum.Main, CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].main + 1);
        m_NextSideWeaponInfo = DataManager.s_Instance.GetUpgradeInfoValue(WeaponEnum.Side, CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].side + 1);
        m_NextArmorInfo = DataManager.s_Instance.GetUpgradeInfoValue(WeaponEnum.Armor, CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].armor + 1);
        m_NextTurretInfo = DataManager.s_Instance.GetUpgradeInfoValue(WeaponEnum.Turret, CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].special + 1);
    }

    public void ShowPopupUpgrade()
    { 
        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlayOnShoot(SoundType.MenuTrasitionIn);
        }
        // All pips are reset to disabled here, because UpdatePopUpUpgradeUI only lights pips and
        // never clears them.
        for (int i = 0; i < LevelWeapon.transform.childCount; i++)
        {
            LevelWeapon.transform.GetChild(i).GetComponent<Image>().sprite = disableLevel;
        }
        // Re-enabled on each open; UpdatePopUpUpgradeUI disables it again for a maxed track.
        BuyButton.enabled = true;

        if (UITopPlayerInfo.s_Instance) {
            UITopPlayerInfo.s_Instance.panelNotEnoughCoin.SetActive (false);
        }
        // Next-level info must load before UpdateUI, so the popup shows the price of the level
        // about to be bought.
        SetNextUpgradeInfo();
        UpdateUI();
        animPanelDetail.Play("Open");
        animPanelUpgrade.Play("Close");
    }

    void UpdatePopUpUpgradeUI()
    {
        if (m_UpgradeType == WeaponEnum.None)
        {
            return;
        }

        IconArmor.gameObject.SetActive(false);
        IconMainWeapon.gameObject.SetActive(false);
        IconSideWeapon.gameObject.SetActive(false);
        IconTurret.gameObject.SetActive(false);

        // The price text stays Done when the next-level entry for the selected track is null.
        string price = "Done";
        int upgradeLevel = 0;
        // vehicleLevelData is indexed by the WeaponEnum value, so its order must follow that enum.
        var vehicleLevelData = DataManager.s_Instance.gameData.vehicleLevelData[(int)m_UpgradeType];
        string name = vehicleLevelData.name;
        string description = vehicleLevelData.description;
        switch (m_UpgradeType)
        {
            case WeaponEnum.Turret:
                IconTurret.gameObject.SetActive(true);
                if (m_NextTurretInfo != null)
                {
                    price = m_NextTurretInfo.upgradeCoin.ToString();
                }
                upgradeLevel = CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].special;
                break;
            case WeaponEnum.Main:
                IconMainWeapon.gameObject.SetActive(true);
                if (m_NextMainWeaponInfo != null)
                {
                    price = m_NextMainWeaponInfo.upgradeCoin.ToString();
                }
                upgradeLevel = CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].main;
                break;
            case WeaponEnum.Side:
                IconSideWeapon.gameObject.SetActive(true);
                if (m_NextSideWeaponInfo != null)
                {
                    price = m_NextSideWeaponInfo.upgradeCoin.ToString();
                }
                upgradeLevel = CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].side;
                break;
            case WeaponEnum.Armor:
                IconArmor.gameObject.SetActive(true);
                if (m_NextArmorInfo != null)
                {
                    price = m_NextArmorInfo.upgradeCoin.ToString();
                }
                upgradeLevel = CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].armor;
                break;
        }

        if (WeaponName != null)
        {
            WeaponName.text = name;
        }
        if (Description != null)
        {
            Description.text = description;
        }
        if (upgradeLevel > 0)
        {
            // Lights the first upgradeLevel pips; level 3 lights children 0, 1 and 2. After a
            // purchase reaches level 10 this runs with 10, so LevelWeapon needs at least ten
            // children.
            for (int i = 1; i <= upgradeLevel; i++)
            {
                LevelWeapon.transform.GetChild(i - 1).GetComponent<Image>().sprite = enableLevel;
            }
        }
        Price.text = price;
        // At level 10 the buy button is disabled, matching the cap that the Buy methods check.
        if (BuyButton != null && upgradeLevel >= 10)
        {
            BuyButton.enabled = false;
        }
    }

    void BuyMainWeapon()
    {
        // When coins fall short, the not-enough-coin event is posted with a click sound and
        // nothing else changes.
        if (BattleManager.Instance.playerInfo.coin < m_NextMainWeaponInfo.upgradeCoin)
        {
            this.PostEvent(EventID.ActiveNotEnoughCoin, true);
            PlaySoundClick();
            return;
        }
        // At level 10 the purchase does nothing, even with enough coins.
        if (CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].main < 10)
        {
            m_IsUpgrade = true;
            // The level is raised and saved through Profile before the coins are taken.
            CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].main += 1;
            Profile.Instance.SaveCarUpgradeInfo();
            BattleManager.Instance.playerInfo.SubCoin(m_NextMainWeaponInfo.upgradeCoin);
            SoundManager.Instance.UpgradeVehicle();
            // Cars past the end of achivementList have no achievement entry. The upgrade has
            // already been applied by this point.
            if (CarModel.s_CurrentCarModel >= achivementList.Length)
            {
                return;
            }
            // Category index 0 is for main; armor, side and special use indexes 1, 2 and 3.
            AchievementControl.instance.ReportValueAchievement(achivementList[CarModel.s_CurrentCarModel].category[0]);
        }
    }
    void BuyArmor()
    {
        if (BattleManager.Instance.playerInfo.coin < m_NextArmorInfo.upgradeCoin)
        {
            this.PostEvent(EventID.ActiveNotEnoughCoin, true);
            PlaySoundClick();
            return;
        }
        if (CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].armor < 10)
        {
            m_IsUpgrade = true;
            CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].armor += 1;
            Profile.Instance.SaveCarUpgradeInfo();
            BattleManager.Instance.playerInfo.SubCoin(m_NextArmorInfo.upgradeCoin);
            if (SoundManager.Instance)
            {
                SoundManager.Instance.UpgradeVehicle();
            }
            if (CarModel.s_CurrentCarModel >= achivementList.Length)
            {
                return;
            }
            AchievementControl.instance.ReportValueAchievement(achivementList[CarModel.s_CurrentCarModel].category[1]);
        }
    }

    /// <summary>
    /// Shared by both payment branches of BuySideWeapon. The caller takes the gems or coins before
    /// calling it.
    /// </summary>
    void UpgradeSideWeapon()
    {
        m_IsUpgrade = true;
        CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].side += 1;
        Profile.Instance.SaveCarUpgradeInfo();
        SoundManager.Instance.UpgradeVehicle();
        if (CarModel.s_CurrentCarModel >= achivementList.Length)
        {
            return;
        }
        AchievementControl.instance.ReportValueAchievement(achivementList[CarModel.s_CurrentCarModel].category[2]);
    }

    void BuySideWeapon()
    {
        if (CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].side < 10)
        {
            // The first side-weapon level is paid in gems, using the upgradeCoin figure as the gem
            // amount; later levels cost coins.
            if (CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].side == 0)
            {
                if (BattleManager.Instance.playerInfo.gem < m_NextSideWeaponInfo.upgradeCoin)
                {
                    this.PostEvent(EventID.ActiveNotEnoughGem, true);
                    PlaySoundClick();
                    return;
                }
                else
                {
                    BattleManager.Instance.playerInfo.SubGem(m_NextSideWeaponInfo.upgradeCoin);
                    UpgradeSideWeapon();
                }
            }
            else
            {
                if (BattleManager.Instance.playerInfo.coin < m_NextSideWeaponInfo.upgradeCoin)
                {
                    this.PostEvent(EventID.ActiveNotEnoughCoin, true);
                    PlaySoundClick();
                    return;
                }
                else
                {
                    BattleManager.Instance.playerInfo.SubCoin(m_NextSideWeaponInfo.upgradeCoin);
                    UpgradeSideWeapon();
                }
            }
        }

        // Sets the currency icon for the next purchase. After buying level 1 from 0, the icon
        // switches from gem to coin. An early return for missing funds skips this step.
        if (CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].side == 0)
        {
            imgGem.SetActive(true);
            imgCoin.SetActive(false);
        }
        else
        {
            imgGem.SetActive(false);
            imgCoin.SetActive(true);
        }
    }

    /// <summary>
    /// Shared by both payment branches of BuyTurret, which raises the special level.
    /// </summary>
    void UpgradeTurret()
    {
        m_IsUpgrade = true;
        CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].special += 1;
        Profile.Instance.SaveCarUpgradeInfo();
        SoundManager.Instance.UpgradeVehicle();
        if (CarModel.s_CurrentCarModel >= achivementList.Length)
        {
            return;
        }
        AchievementControl.instance.ReportValueAchievement(achivementList[CarModel.s_CurrentCarModel].category[3]);
    }

    void BuyTurret()
    {
        // Same rule as BuySideWeapon: the first special level costs gems and later levels cost
        // coins.
        if (CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].special < 10)
        {
            if (CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].special == 0)
            {
                if (BattleManager.Instance.playerInfo.gem < m_NextTurretInfo.upgradeCoin)
                {
                    this.PostEvent(EventID.ActiveNotEnoughGem, true);
                    PlaySoundClick();
                    return;
                }
                else
                {
                    BattleManager.Instance.playerInfo.SubGem(m_NextTurretInfo.upgradeCoin);
                    UpgradeTurret();
                }
            }
            else
            {
                if (BattleManager.Instance.playerInfo.coin < m_NextTurretInfo.upgradeCoin)
                {
                    this.PostEvent(EventID.ActiveNotEnoughCoin, true);
                    PlaySoundClick();
                    return;
                }
                else
                {
                    BattleManager.Instance.playerInfo.SubCoin(m_NextTurretInfo.upgradeCoin);
                    UpgradeTurret();
                }
            }
        }

        if (CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].special == 0)
        {
            imgGem.SetActive(true);
            imgCoin.SetActive(false);
        }
        else
        {
            imgGem.SetActive(false);
            imgCoin.SetActive(true);
        }
    }

    public void BtnMainWeapon()
    {
        // Opens the popup only while main is below 10; a maxed track just plays a click.
        if (CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].main < 10)
        {
            m_UpgradeType = WeaponEnum.Main;
            imgGem.SetActive(false);
            imgCoin.SetActive(true);
            ShowPopupUpgrade();
        }
        else
        {
            PlaySoundClick();
        }
    }

    public void BtnArmor()
    {
        if (CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].armor < 10)
        {
            m_UpgradeType = WeaponEnum.Armor;
            imgGem.SetActive(false);
            imgCoin.SetActive(true);
            ShowPopupUpgrade();
        }
        else
        {
            PlaySoundClick();
        }
    }

    public void BtnSideWeapon()
    {
        if (CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].side < 10)
        {
            m_UpgradeType = WeaponEnum.Side;
            // The icon previews the currency: gem at level 0, coin after that.
            if (CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].side == 0)
            {
                imgGem.SetActive(true);
                imgCoin.SetActive(false);
            }
            else
            {
                imgGem.SetActive(false);
                imgCoin.SetActive(true);
            }
            ShowPopupUpgrade();
        }
        else
        {
            PlaySoundClick();
        }
    }

    public void Open()
    {
        panelUpgrade.SetActive(true);
        objectToDeactive.Active();
    }

    public void Hide()
    {
        panelUpgrade.SetActive(false);
    }

    public void BtnShowPaintShop()
    {
        ButtonBackPopupUpgrade();

        panelPaintShop.SetActive(true);
        objectToDeactive.Deactive();
        // Invoke finds Hide by its name string, so renaming Hide breaks this delayed call.
        Invoke("Hide", 0.5f);
    }

    public void BtnShowCarShop()
    {
        ButtonBackPopupUpgrade();
        panelCarShop.SetActive(true);
        objectToDeactive.Deactive();
        Invoke("Hide", 0.5f);
        // Leaving for the car shop submits car and currency backups only when something was bought
        // during this visit.
        if (m_IsUpgrade)
        {
            BackupManager.instance.SubmitData<CarDataModel>();
            BackupManager.instance.SubmitData<CurrencyDataModel>();
        }
    }

    public void ShowPickUpUpgrade()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.MenuTrasitionIn);
        panelPickupUpgrade.SetActive(true);
        objectToDeactive.Deactive();
        Invoke("Hide", 0.5f);
        if (m_IsUpgrade)
        {
            BackupManager.instance.SubmitData<CarDataModel>();
            BackupManager.instance.SubmitData<CurrencyDataModel>();
        }
    }

    public void ShowExtraItemPanel()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.MenuTrasitionIn);
        panelExtraItem.SetActive(true);
        objectToDeactive.Deactive();
        Invoke("Hide", 0.5f);
        if (m_IsUpgrade)
        {
            BackupManager.instance.SubmitData<CarDataModel>();
            BackupManager.instance.SubmitData<CurrencyDataModel>();
        }
    }

    public void BtnTurrets()
    {
        if (CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].special < 10)
        {
            m_UpgradeType = WeaponEnum.Turret;
            if (CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].special == 0)
            {
                imgGem.SetActive(true);
                imgCoin.SetActive(false);
            }
            else
            {
                imgGem.SetActive(false);
                imgCoin.SetActive(true);
            }
            ShowPopupUpgrade();
        }
        else
        {
            PlaySoundClick();
        }
    }

    public void BtnBuy()
    {
        switch (m_UpgradeType)
        {
            case WeaponEnum.Main:
                BuyMainWeapon();
                break;
            case WeaponEnum.Armor:
                BuyArmor();
                break;
            case WeaponEnum.Side:
                BuySideWeapon();
                break;
            case WeaponEnum.Turret:
                BuyTurret();
                break;
        }
        // Runs after every buy attempt. It reloads next-level prices and redraws, so the popup and
        // bars show any new level.
        BattleManager.Instance.UpgradeUpdate();
        SetNextUpgradeInfo();
        UpdateUI();

        // Once all four tracks of this car reach 10, special pack 12 is opened.
        if (CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].special >= 10 && CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].armor >= 10 && CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].main >= 10 && CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].side >= 10)
        {
            Debug.Log("unlock special pack 12");
            DataManager.s_Instance.SetOpenSpecialPack(TypeSpecialPack.SpecialPack012, 1);
        }
        GoogleAnalyticsControl.instance.LogEvent(TypeAnalyticsEvent.CarUpgrade, m_UpgradeType.ToString(), string.Empty,0);
    }

    public void BtnBack()
    {
        PlaySoundClick();
        if (Plugin.AdmobController.instance != null)
        {
            // The banner comes back only for players without the remove-ads purchase.
            if (!Profile.Instance.IsRemoveAds)
            {
                Plugin.AdmobController.instance.showBanner();
            }
        }
        if (m_IsUpgrade)
        {
            BackupManager.instance.SubmitData<CarDataModel>();
            BackupManager.instance.SubmitData<CurrencyDataModel>();
        }
        // Backups are submitted before the main menu scene loads.
        NotifyInfo.Instance.LoadScene(SceneName.MainMenu);
    }

    public void UpdateUI()
    {
        // The extra-item label animates only while extraItemJson.isFirstTime is true.
        labelExtraItemAnim.enabled = ExtraItemController.s_Instance.extraItemJson.isFirstTime;
        var upgradeInfo = CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel];
        // upgradeBar order is main, armor, side, special, the same order as the achievement
        // category indexes.
        upgradeBar[0].Init(upgradeInfo.main);
        upgradeBar[1].Init(upgradeInfo.armor);
        upgradeBar[2].Init(upgradeInfo.side);
        upgradeBar[3].Init(upgradeInfo.special);
        UpdateIconBulletMain();
        // The popup refresh returns early when no track is selected.
        UpdatePopUpUpgradeUI();
        UpdateMapToCarUI();
    }

    public void PlaySoundClick()
    {
        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlayOnShoot(SoundType.Click);
        }
    }
    public void ButtonBackPopupUpgrade()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.MenuTrasitionOut);
        // Reverses ShowPopupUpgrade's animations: the main panel opens again and the detail panel
        // closes.
        animPanelUpgrade.Play("Open");
        animPanelDetail.Play("Close");
    }
    public void SetStateLeftPanel(int state=0)
    {

    }
    public void PlaySoundTransitionOut()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.MenuTrasitionOut);
    }

    /// <summary>
    /// The four track bars, filled in UpdateUI by index.
    /// </summary>
    public UpgradeBar[] upgradeBar;
    private void UpdateIconBulletMain()
    {
        // Main level n uses sprite n-1, so level 1 shows listSpriteMainBullet[0]. The list needs
        // one sprite for each main level.
        iconMainBullet.sprite = listSpriteMainBullet[CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].main - 1];
    }
}
