/*
 * Drives the drone upgrade screen, with one left slot and one right slot. Each slot keeps a
 * selected drone index, which is saved in DataManager whenever the arrows change it. Loading a
 * slot reads that saved selection and its level, copies the data into the slot's Drone, redraws
 * the slot's widgets and saves the user data. Upgrading spends gems to unlock a level-zero drone
 * or coins otherwise, saves the new level and reloads the slot. Start also keeps only the current
 * car model in the scene.
 */
using ObserverFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Widgets and working Drone data for one slot; the drone's nav says which side's selection it
/// loads.
/// </summary>
[System.Serializable]
public class DroneUI
{
    public Drone drone;
    public Text txtDesIn, txtPrice;
    public Image[] levelIn;
    public Image[] droneCharacterIn;
    public GameObject[] iconPriceIn;
    public GameObject imglock;
    public Text txtStatus;
    public Button btnUpgrade;
}
public class UpgradeDrone : MonoBehaviour
{
    public Button btnPreDroneLeft, btnNextDroneLeft;
    private int indexCurrentDroneLeft;
    public Button btnPreDroneRight, btnNextDroneRight;
    private int indexCurrentDroneRight;

    public Sprite levelEnable, levelDisable;
    public DroneUI droneUILeft;
    public DroneUI droneUIRight;
    public Animator aniPanelDrone;
    public CarModelGroup carGroup;
    public CarModel carModelCurrent;
    void Start()
    {
        // Only the car whose index equals CarModel.s_CurrentCarModel survives; the rest are
        // destroyed.
        carModelCurrent = carGroup.Init(true, false, false, false, true, false);
        for (int i = 0; i < carGroup.carList.Length; i++)
        {
            if (i != CarModel.s_CurrentCarModel)
            {
                Destroy(carGroup.carList[i].gameObject);
            }
        }
        indexCurrentDroneLeft = DataManager.s_Instance.GetCurrentDrone(DroneSide.Left);
        indexCurrentDroneRight = DataManager.s_Instance.GetCurrentDrone(DroneSide.Right);
        // The arrows are set from the saved selection before the first load, hiding previous at 0
        // and next at 8.
        CheckButtonInteractable(indexCurrentDroneLeft, btnPreDroneLeft, btnNextDroneLeft);
        CheckButtonInteractable(indexCurrentDroneRight, btnPreDroneRight, btnNextDroneRight);
        LoadDataDroneLeft();
        LoadDataDroneRight();
        GoogleAnalyticsControl.instance.LogScreen(ScreenLog.UpgradeDrone);
    }

    void LoadDataToDrone(Drone drone, int droneCurrentIn, int levelDroneIn)
    {
        // The index comes from the saved selection for the drone's side, so callers must save the
        // selection before loading, as the arrow handlers do.
        DroneSide nav = drone.nav;
        int index = DataManager.s_Instance.GetCurrentDrone(nav);
        Drone droneData = DataManager.s_Instance.GetDroneData((DroneType)index, levelDroneIn);
        // With no data for that level, the slot keeps its old values.
        if (droneData == null)
            return;
        drone.index = index;
        drone.level = droneData.level;
        drone.damage = droneData.damage;
        drone.speedShoot = droneData.speedShoot;
        drone.type = (DroneType)index;
        // Below the max level of 10 the shown price is the next level's, which is what an upgrade
        // costs; e.g. a level 3 drone shows level 4's price. At 10 it keeps its own price.
        if (levelDroneIn < 10)
        {
            Drone droneData1 = DataManager.s_Instance.GetDroneData((DroneType)index, levelDroneIn + 1);
            drone.price = droneData1.price;
        }
        else
        {
            drone.price = droneData.price;
        }
    }
    void LoadDataDroneToUI(DroneUI droneUIIn)
    {
        // At level 10 the upgrade button is hidden.
        if (droneUIIn.drone.level >= 10)
        {
            droneUIIn.btnUpgrade.gameObject.SetActive(false);
        }
        else
        {
            droneUIIn.btnUpgrade.gameObject.SetActive(true);
        }

        // The description is looked up by the type's integer value in the game data table.
        droneUIIn.txtDesIn.text = DataManager.s_Instance.gameData.droneData[(int)droneUIIn.drone.type].description;
        droneUIIn.txtPrice.text = droneUIIn.drone.price.ToString();
        for (int i = 0; i < droneUIIn.droneCharacterIn.Length; i++)
        {
            // Only the portrait whose position matches the selected index is shown.
            if (i == droneUIIn.drone.index)
            {
                droneUIIn.droneCharacterIn[i].gameObject.SetActive(true);
            }
            else
            {
                droneUIIn.droneCharacterIn[i].gameObject.SetActive(false);
            }
        }
        //Drone level show
        for (int i = 0; i < droneUIIn.levelIn.Length; i++)
        {
            // Pips below the level are lit, e.g. level 3 lights pips 0 to 2.
            if (i < droneUIIn.drone.level)
            {
                droneUIIn.levelIn[i].sprite = levelEnable;
            }
            else
            {
                droneUIIn.levelIn[i].sprite = levelDisable;
            }
        }

        //If level drone == 0 show block item and ready
        if (droneUIIn.drone.level == 0)
        {
            // A locked drone shows the first price icon, matching the gem payment in the upgrade
            // handlers; an unlocked one shows the second, matching the coin payment.
            droneUIIn.imglock.SetActive(true);
            droneUIIn.iconPriceIn[0].SetActive(true);
            droneUIIn.iconPriceIn[1].SetActive(false);
        }
        else
        {
            droneUIIn.imglock.SetActive(false);
            droneUIIn.iconPriceIn[0].SetActive(false);
            droneUIIn.iconPriceIn[1].SetActive(true);

        }
    }

    #region Button Click
    public void BtnPreDroneLeft()
    {
        SoundClick();
        // The index is saved before reloading because LoadDataToDrone reads the saved selection;
        // the button hides itself once the index reaches 0.
        indexCurrentDroneLeft--;
        DataManager.s_Instance.SetCurrentDrone(DroneSide.Left, indexCurrentDroneLeft);
        btnPreDroneLeft.gameObject.SetActive(indexCurrentDroneLeft > 0);
        btnNextDroneLeft.gameObject.SetActive(true);
        LoadDataDroneLeft();
    }
    public void BtnNextDroneLeft()
    {
        SoundClick();
        indexCurrentDroneLeft++;
        DataManager.s_Instance.SetCurrentDrone(DroneSide.Left, indexCurrentDroneLeft);
        // Next hides at index 8, the last of the nine drones these arrows step through.
        btnNextDroneLeft.gameObject.SetActive(indexCurrentDroneLeft < 8);
        btnPreDroneLeft.gameObject.SetActive(true);
        LoadDataDroneLeft();
    }
    void SoundClick()
    {
        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlayOnShoot(SoundType.Click);
        }
    }
    public void BtnPreDroneRight()
    {
        SoundClick();
        indexCurrentDroneRight--;
        DataManager.s_Instance.SetCurrentDrone(DroneSide.Right, indexCurrentDroneRight);
        btnPreDroneRight.gameObject.SetActive(indexCurrentDroneRight > 0);
        btnNextDroneRight.gameObject.SetActive(true);
        LoadDataDroneRight();
    }
    public void BtnNextDroneRight()
    {
        SoundClick();
        indexCurrentDroneRight++;
        DataManager.s_Instance.SetCurrentDrone(DroneSide.Right, indexCurrentDroneRight);
        btnNextDroneRight.gameObject.SetActive(indexCurrentDroneRight < 8);
        btnPreDroneRight.gameObject.SetActive(true);
        LoadDataDroneRight();
    }
    /// <summary>
    /// Shows both arrows except previous at the first index 0 and next at the last index 8.
    /// </summary>
    void CheckButtonInteractable(int indexCurrent, Button btnPre, Button btnNext)
    {
        if (indexCurrent == 0)
        {
            btnPre.gameObject.SetActive(false);
        }
        else
        {
            btnPre.gameObject.SetActive(true);
        }

        if (indexCurrent == 8)
        {
            btnNext.gameObject.SetActive(false);
        }
        else
        {
            btnNext.gameObject.SetActive(true);
        }
    }
    void SetDroneLevelLeft()
    {
        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlayOnShoot(SoundType.BuySuccess);
        }
        // Saves one level above the loaded one for the selected drone, then reloads so the slot
        // shows the new level and the next price.
        int levelIn = droneUILeft.drone.level + 1;
        DataManager.s_Instance.SaveDroneLevel(indexCurrentDroneLeft, DroneSide.Left, levelIn);
        AchievementControl.instance.ReportValueAchievement(AchievementCategory.UpgradeDrone, 1, true, true, true);
        LoadDataDroneLeft();
    }
    public void ButtonUpgradeDroneLeft()
    {
        //max level drone is 10 !!
        if (droneUILeft.drone.level >= 10)
            return;
        SoundClick();
        // Level 0 means locked, so unlocking costs gems and later upgrades cost coins; either way
        // the price is the next level's, loaded earlier.
        if (droneUILeft.drone.level == 0)
        {
            if (BattleManager.Instance.playerInfo.gem >= droneUILeft.drone.price)
            {
                BattleManager.Instance.playerInfo.SubGem(droneUILeft.drone.price);
                SetDroneLevelLeft();
            }
            else
            {
                //vào cửa hàng mua gem
                this.PostEvent(EventID.ActiveNotEnoughGem, true);
            }
        }
        else
        {
            if (BattleManager.Instance.playerInfo.coin >= droneUILeft.drone.price)
            {
                BattleManager.Instance.playerInfo.SubCoin(droneUILeft.drone.price, true);
                SetDroneLevelLeft();
            }
            else
            {
                // With too little currency, only an event is posted for a listener to show the
                // shortfall; nothing is spent or saved.
                this.PostEvent(EventID.ActiveNotEnoughCoin, true);
            }
        }
        // Logged on every press below max, even failed ones; the level sent is the one after any
        // upgrade, since the slot was reloaded.
        GoogleAnalyticsControl.instance.LogEvent(TypeAnalyticsEvent.DroneUpgrade, droneUILeft.drone.type.ToString(), "Drone Left", droneUILeft.drone.level);
    }
    void SetDroneLevelRight()
    {
        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlayOnShoot(SoundType.BuySuccess);
        }
        int levelIn = droneUIRight.drone.level + 1;
        DataManager.s_Instance.SaveDroneLevel(indexCurrentDroneRight, DroneSide.Right, levelIn);
        AchievementControl.instance.ReportValueAchievement(AchievementCategory.UpgradeDrone, 1, true, true, true);
        LoadDataDroneRight();
    }
    /// <summary>
    /// Mirrors ButtonUpgradeDroneLeft for the right slot, with its own index and widgets.
    /// </summary>
    public void ButtonUpgradeDroneRight()
    {
        //max level drone is 10 !!
        if (droneUIRight.drone.level >= 10)
            return;
        SoundClick();
        if (droneUIRight.drone.level == 0)
        {
            if (BattleManager.Instance.playerInfo.gem >= droneUIRight.drone.price)
            {
                BattleManager.Instance.playerInfo.SubGem(droneUIRight.drone.price);
                SetDroneLevelRight();
            }
            else
            {
                this.PostEvent(EventID.ActiveNotEnoughGem, true);
            }
        }
        else
        {
            if (BattleManager.Instance.playerInfo.coin >= droneUIRight.drone.price)
            {
                BattleManager.Instance.playerInfo.SubCoin(droneUIRight.drone.price, true);
                SetDroneLevelRight();
            }
            else
            {
                this.PostEvent(EventID.ActiveNotEnoughCoin, true);
            }
        }
        GoogleAnalyticsControl.instance.LogEvent(TypeAnalyticsEvent.DroneUpgrade, droneUIRight.drone.type.ToString(), "Drone Right", droneUIRight.drone.level);

    }
    #endregion
    void LoadDataDroneLeft()
    {
        int level = DataManager.s_Instance.GetDroneLevelByIndex(indexCurrentDroneLeft, DroneSide.Left);
        LoadDataToDrone(droneUILeft.drone, indexCurrentDroneLeft, level);
        LoadDataDroneToUI(droneUILeft);
        // Every load, including each arrow press, writes the user data, which persists the
        // selection saved just before.
        DataManager.s_Instance.SaveLocalUserData();
    }
    void LoadDataDroneRight()
    {
        int level = DataManager.s_Instance.GetDroneLevelByIndex(indexCurrentDroneRight, DroneSide.Right);
        LoadDataToDrone(droneUIRight.drone, indexCurrentDroneRight, level);
        LoadDataDroneToUI(droneUIRight);
        DataManager.s_Instance.SaveLocalUserData();
    }
    /// <summary>
    /// Returns 0 whatever side is asked.
    /// </summary>
    public static int GetDataIndexCurrentDrone(DroneSide nav)
    {
        return 0;
    }
    public void ButtonHome()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);

        // The panel's OUT animation is triggered in the same call that starts loading the main
        // menu.
        aniPanelDrone.SetTrigger("OUT");

        LoadSceneMenu();
    }
    void LoadSceneMenu()
    {
        NotifyInfo.Instance.LoadScene(SceneName.MainMenu);
    }
}
