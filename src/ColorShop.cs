/*
 * Runs the car colour panel. Awake builds a colour-to-info dictionary from the resource sprite
 * list, and Start spawns a button for each colour that has a button sprite. OnEnable and Start
 * re-initialise the current car, clamp its saved colour into the car's colour range and show only
 * the buttons in that range. Selecting a colour previews it and updates the price, lock and equip
 * UI. BuyCar spends the shown gem price, SelectColor saves the colour to the car, and ClosePanel
 * returns to the upgrade panel, submitting car data if a colour was bought.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ObserverFramework;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Per-colour shop data; priceGem is what SetTextPrice shows, and BuyCar charges, for a locked
/// colour.
/// </summary>
[Serializable]
public class CarColorInfo
{
    public string name = string.Empty;
    public int priceGem = 5;
    public int priceCoin;
    public int lockEffect = 1;
    public int unlockLevel;

    public CarColorEnum color;
}

public class ColorShop : MonoBehaviour
{
    /// <summary>
    /// Buttons created by SpawnButtonCar; each id is the colour's enum value, which
    /// ShowAvailableColor compares with the car's colour range.
    /// </summary>
    private List<ItemBuy>  listButtonColor = new List<ItemBuy>();
    
    public CarColorInfo[] colorInfoData;
    /// <summary>
    /// Filled in Awake and keyed by colour; SetTextPrice indexes it, so any selectable colour needs
    /// an entry or the lookup throws.
    /// </summary>
    public Dictionary<CarColorEnum, CarColorInfo> colorInfo;
    public string unlockLevelText = "Unlock at level ";
    public ResourceManager resourceManager;
    public CarModelGroup carGroup;
    public CarModel carModelCurrent;
    public Text TxtInfoPrice;
    public GameObject InforCoinParent;
    public GameObject ButtonEquip;
    public GameObject imageLockSpecial;
    public GameObject textLockEffect;
    
    public Text lockLevel;
	public Text lockEvent;
    public Text colorName;
    
    public GameObject parentContentCar;
    public DeactiveObject ScriptDeactiveObject;
    public  Scrollbar ScrollBarColor;
    
    public  Image ImgNavigaUp;
    public  Image ImgNavigaDown;

    private CarColorEnum m_CurrentColor;
    private int m_UserLevel;

    public static ColorShop Instance;

    public GameObject buttonBuyColor;

    /// <summary>
    /// Set by BuyCar and cleared on enable; while set, ClosePanel submits car data to the backup
    /// manager.
    /// </summary>
    private bool m_isBuyColor = false;

    private void SetTextPrice(CarColorEnum color)
    {
        if((bool) SoundManager.Instance)
        {
            SoundManager.Instance.PlayOnShoot(SoundType.Click);
        }
        textLockEffect.SetActive(CarModel.s_UserCarJson.unlockEffect[(int) color] == 0);
        colorName.text = colorInfo[color].name;
        colorName.color = BattleManager.Instance.resources.GetSampleColorByType(color);
        // The price text is 0 for unlocked colours and the gem price otherwise; BuyCar later
        // parses this text as the cost.
        var result = "0";
        if (!CarModel.s_CarColorUnlock[(int) color])
        {
            result = (colorInfo[color].priceGem).ToString();
        }
        TxtInfoPrice.text = result;
        
        if (result == "0")
        {
            imageLockSpecial.SetActive(false);
            InforCoinParent.SetActive(false);
            lockLevel.gameObject.SetActive(false);
            ButtonEquip.SetActive(true);
            return;
        }
        
        ButtonEquip.SetActive(false);
        InforCoinParent.SetActive(false);
        imageLockSpecial.SetActive(false);
        lockLevel.gameObject.SetActive(false);
        // Locked colours take one of three states: the four special colours show the special lock
        // image, colours above the player level show the unlock-level text, and the rest show the
        // gem price to buy.
        if (color == CarColorEnum.Special1 || color == CarColorEnum.Special2
            || color == CarColorEnum.ArmorCamo1 || color == CarColorEnum.ArmorCamo2)
        {
            imageLockSpecial.SetActive(true);
        }
        else if(m_UserLevel < colorInfo[color].unlockLevel)
        {
            lockLevel.text = unlockLevelText + colorInfo[color].unlockLevel;
            lockLevel.gameObject.SetActive(true);
        }
        else {
            InforCoinParent.SetActive(true);
        }
    }

    void Awake () {
        Instance = this;
        colorInfo = new Dictionary<CarColorEnum, CarColorInfo>();
        var cars = BattleManager.Instance.resources.m_SpriteCars;
        for (var i = 0; i < cars.Length; i++)
        {
            // Dictionary.Add throws on a repeated key, so each sprite entry needs a distinct type.
            colorInfo.Add(cars[i].type, cars[i].colorInfo);
        }
    }

	private void OnEnable()
    {
        var exp = (int)BattleManager.Instance.playerInfo.experience;
        m_UserLevel = BattleManager.Instance.getPlayerLvlbyExp(exp);
        carModelCurrent = carGroup.Init(false, false, false, false, true, false);
        // A saved colour outside the car's colorMin..colorMax range falls back to colorMin, e.g. a
        // range of 10..14 with a saved 3 previews colour 10.
        if (CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].currentColor < (int)carModelCurrent.colorMin
            || CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].currentColor > (int)carModelCurrent.colorMax)
        {
            btnSelectCar(carModelCurrent.colorMin);
        }
        else
        {
            btnSelectCar((CarColorEnum)CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].currentColor);
        }

        ShowAvailableColor();
        m_isBuyColor = false;
    }

    private void Start()
    {
	    carModelCurrent = carGroup.Init(false, false, false, false, true, false);
        SpawnButtonCar();
		ShowAvailableColor();
        // Start runs after OnEnable, so it repeats the init and selection once the buttons exist.
        // m_UserLevel is set only after btnSelectCar here, so this SetTextPrice uses the level
        // from OnEnable.
        if (CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].currentColor < (int)carModelCurrent.colorMin
            || CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].currentColor > (int)carModelCurrent.colorMax)
        {
            btnSelectCar(carModelCurrent.colorMin);
        }
        else
        {
            btnSelectCar((CarColorEnum)CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].currentColor);
        }
        var exp = (int)BattleManager.Instance.playerInfo.experience;
        m_UserLevel = BattleManager.Instance.getPlayerLvlbyExp(exp);
    }

    public void ShowAvailableColor()
    {
        
        for (int i = 0; i < listButtonColor.Count; i++)
        {
            listButtonColor[i].gameObject.SetActive(listButtonColor[i].id <= (int)this.carModelCurrent.colorMax
                                                    && listButtonColor[i].id >= (int)this.carModelCurrent.colorMin);
        }

    }

    void SpawnButtonCar()
    {
        
        // Probes colour enum values 0 to 998 and skips those without a button sprite, so buttons
        // appear in enum order.
        for (int i = 0; i < 999; i++)
        {
            var type = (CarColorEnum) i;
            var image = BattleManager.Instance.resources.GetButtonCarByType(type);
            if (image == null)
            {
                continue;
            }
            GameObject objButton = Instantiate(buttonBuyColor);
            objButton.transform.SetParent(parentContentCar.transform);
            objButton.transform.localScale = Vector3.one;
            objButton.transform.localPosition = Vector3.zero;
            ItemBuy itembuy = objButton.GetComponent<ItemBuy>();
            itembuy.myImage.sprite = image;
            // Copies the colour into a per-iteration local so each listener captures its own
            // value.
            var i1 = type;
            itembuy.btnBuy.onClick.AddListener(() => { btnSelectCar(i1);});
            itembuy.id = i;
            listButtonColor.Add(itembuy);
        }
    }

   

    void btnSelectCar(CarColorEnum car1)
    {
        
        // Colours with no car resource are ignored, leaving the previous selection in place.
        if (BattleManager.Instance.resources.GetCarByType(car1)!= null)
        {
            carModelCurrent.Init(false, false, false, car1, true, true, false, false);
            m_CurrentColor = car1;
            SetTextPrice(car1);
        }
    }

    public void BuyCar()
    {
        // The cost comes from the price text that SetTextPrice filled for m_CurrentColor.
        int costGem = int.Parse(TxtInfoPrice.text);
        if (BattleManager.Instance.playerInfo.gem < costGem)
        {
            this.PostEvent(EventID.ActiveNotEnoughGem, true);
            return;
        }
        SoundManager.Instance.PlayOnShoot(SoundType.BuySuccess);
        CarModel.s_CarColorUnlock[(int)m_CurrentColor] = true;
        Profile.Instance.SaveUnlockColor();
        BattleManager.Instance.playerInfo.SubGem(costGem);
        ButtonEquip.SetActive(true);
        InforCoinParent.SetActive(false);
        m_isBuyColor = true;
    }

    public void SelectColor()
    {
        if((bool) SoundManager.Instance)
        {
            SoundManager.Instance.PlayOnShoot(SoundType.Click);
        }
        // Stores the previewed colour as the current car's colour, saves it, and submits it to
        // PlayFab when that controller exists.
        CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].currentColor = (int)m_CurrentColor;
        Profile.Instance.SaveCarUpgradeInfo();
        if ((bool) PlayFabsControl.s_Instance)
        {
            PlayFabsControl.s_Instance.SubmitCarColor();
        }
        Upgrade.Instance.UpdateUI();
        ClosePanel();
    }
    
    public void ClosePanel()
    {
        GetComponent<EffectPanel>().BtnClose(SoundType.Click);
        Upgrade.Instance.Open();
        SoundManager.Instance.PlayOnShoot(SoundType.MenuTrasitionOut);
        if (m_isBuyColor)
        {
            SingletonParent<BackupManager>.instance.SubmitData<CarDataModel>();
        }
    }

    public void UpdateScrollRectColor()
    {
        // Scrollbar values 1 and 0 are the two ends, where only the arrow toward the other end
        // shows; in between both arrows show.
        if (ScrollBarColor.value == 1)
        {
            ImgNavigaUp.gameObject.SetActive(false);
            ImgNavigaDown.gameObject.SetActive(true);
         
        }
        else if (ScrollBarColor.value == 0)
        {
            ImgNavigaUp.gameObject.SetActive(true);
            ImgNavigaDown.gameObject.SetActive(false);
           
        }
        else
        {
            ImgNavigaUp.gameObject.SetActive(true);
            ImgNavigaDown.gameObject.SetActive(true);
            
        }
    }
}
