/*
 * Runs the car-selection panel. Start activates and initialises the first nine car models and
 * hooks the scroll-snap page event. Half a second later it jumps to the car requested through
 * s_ShowCar, or to the currently chosen car. OnEnable recomputes the player level from experience
 * and sets each shop item's frame, select, buy, progress and text state from the saved unlock flag
 * and any special condition. Paging shows the car's name, colour and stat polygon. SelectCar and
 * BuyCar check the level, update shared static CarModel state, save through Profile and return to
 * the upgrade panel.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ObserverFramework;
using UnityEngine.UI.Extensions;

public class CarShop : MonoBehaviour
{
	/// <summary>
	/// Stat ceiling used to scale car stats into the 0..1 range drawn by the polygon, e.g. a speed
	/// of 6 plots at 0.75.
	/// </summary>
	private const float MAX_CAR_STATS = 8.0f;
	public CarModelGroup carModelGroup;

	//current showing car
	public CarModel carModelCurrent;

	//Scrollsnap
	public ScrollSnap scrollSnap;
	//end scrollsnap

	public Text textCarName;
	public UIPolygon carStatsBG;
	public UIPolygon carStats;

	/// <summary>
	/// Indexed in parallel with carModelGroup.carList and the saved upgradeInfo array, so entry i
	/// must describe car i; OnEnable reads entries 0 to MAX_AVAILABLE_CAR - 1.
	/// </summary>
	public CarShopItem[] carShopItem;
	private int m_UserLevel;

	//convert self light
	public Image[] computerLight;
	public Color32[] computerLightColor;
	/// <summary>
	/// Page last shown, starting at -1 so the first OnPageChange refreshes even when it lands on
	/// page 0.
	/// </summary>
	private int m_CurrentCar = -1;
	//end convert self light

	public static int s_ShowCar = -1;
	/// <summary>
	/// Number of cars handled by Start and OnEnable; carList and carShopItem need at least this
	/// many entries.
	/// </summary>
	private static int MAX_AVAILABLE_CAR = 9;

	private void Start ()
	{
		for (int i = 0; i < MAX_AVAILABLE_CAR; i++)
		{
			carModelGroup.carList[i].gameObject.SetActive(true);
			carModelGroup.carList[i].Init(false, false, false, CarColorEnum.Limit, false, true, false, true);
		}

		scrollSnap.onPageChange += OnPageChange;
		// InitPage runs 0.5 s later through Invoke, so the starting car's first OnPageChange comes
		// from that delayed page change.
		Invoke("InitPage", 0.5f);
	}

	private void OnEnable()
	{
		// Level is recomputed on every enable, so lock and level texts reflect experience gained
		// since the panel was last shown.
		var exp = (int)BattleManager.Instance.playerInfo.experience;
		m_UserLevel = BattleManager.Instance.getPlayerLvlbyExp(exp);

		for (int i = 0; i < MAX_AVAILABLE_CAR; i++) {
			if(carShopItem[i].counterText != null) {
				SetUpTimeCounter(carShopItem[i]);
			}
			// Unlocked special-condition items show only the select button. Locked ones switch
			// straight to the gem buy state once the condition is met, or otherwise show the
			// condition's description.
			if (carShopItem[i].specialCondition != null) {
				if (CarModel.carUpgradeInfoJson.upgradeInfo[i].unlock == 1) {
					carShopItem[i].frame.SetActive(true);
					carShopItem[i].buttonSelect.SetActive(true);
					carShopItem[i].textSpecial.gameObject.SetActive(false);
					carShopItem[i].progressBar.objectBar.SetActive(false);
					if(carShopItem[i].watchVideo != null) {
						carShopItem[i].watchVideo.gameObject.SetActive(false);
					}
					if(carShopItem[i].counterText != null) {
						carShopItem[i].counterText.gameObject.SetActive(false);
					}
				} else {
					if (carShopItem[i].specialCondition.IsDone()) {
						SetupButtonWithSpecialConditional(carShopItem[i]);
						continue;
					}
					// For conditions other than Level or Ads the whole buy group is hidden; Level
					// and Ads conditions instead show a progress bar and hide only the buy button.
					if (carShopItem[i].specialCondition.type != ConditionType.Level && carShopItem[i].specialCondition.type != ConditionType.Ads) {
						carShopItem[i].buttonBuy.transform.parent.gameObject.SetActive(false);
					} else {
						if(carShopItem[i].progressBar != null) {
							carShopItem[i].progressBar.objectBar.SetActive(true);
							carShopItem[i].UpdateProgressBar();
						}
						carShopItem[i].buttonBuy.SetActive(false);
					}
					if (carShopItem[i].textSpecial) {
						carShopItem[i].textSpecial.gameObject.SetActive(true);
						carShopItem[i].textSpecial.text = carShopItem[i].specialCondition.Description;
					}
				}
			} else {
				// Plain items show select only for owned cars with an active frame and buy for
				// cars not owned; the buy group appears only once the player level reaches the
				// car's unlockLevel.
				if (carShopItem[i].frame.gameObject.activeInHierarchy)
					carShopItem[i].buttonSelect.SetActive(CarModel.carUpgradeInfoJson.upgradeInfo[i].unlock == 1);
				carShopItem[i].buttonBuy.SetActive(CarModel.carUpgradeInfoJson.upgradeInfo[i].unlock != 1);
				carShopItem[i].textLevel.text = "Require level " + carModelGroup.carList[i].carInfo.unlockLevel.ToString();
				carShopItem[i].textLevel.gameObject.SetActive(carModelGroup.carList[i].carInfo.unlockLevel > m_UserLevel);
				carShopItem[i].textPriceGem.text = carModelGroup.carList[i].carInfo.unlockGem.ToString();
				carShopItem[i].buttonBuy.transform.parent.gameObject.SetActive(m_UserLevel >= carModelGroup.carList[i].carInfo.unlockLevel);
			}
		}
	}

	void InitPage()
	{
		if (s_ShowCar < 0)
		{
			scrollSnap.ChangePage(CarModel.s_CurrentCarModel);
			return;
		}
		scrollSnap.ChangePage(s_ShowCar);
	}

	public void OnPageChange(int page)
	{
		// Skips repeat notifications for the same page, so the sound and stat drawing happen once
		// per actual change.
		if (m_CurrentCar == page)
		{
			return;
		}
		m_CurrentCar = page;
		//Change light
		for (var i = 0; i < computerLight.Length; i++)
		{
			// Only the light whose index equals the page gets the second colour; all others use
			// the first.
			computerLight[i].color = i != page
				? computerLightColor[0]
				: computerLightColor[1];
		}
		//End Change light
		SoundManager.Instance.PlayOnShoot(SoundType.ElevatorButton);
		textCarName.text = carModelGroup.carList[page].carInfo.name;
		var colorType = (CarColorEnum) CarModel.carUpgradeInfoJson.upgradeInfo[page].currentColor;
		// A saved colour value of 400 is shown in red instead of looking up a sample colour.
		if (CarModel.carUpgradeInfoJson.upgradeInfo[page].currentColor == 400) {
			textCarName.color = Color.red;
		}
		else {
			textCarName.color = BattleManager.Instance.resources.GetSampleColorByType(colorType);
		}
		// Seven values are passed for a six-sided polygon: index 6 repeats the speed in index 0,
		// and addition fills both index 1 and 2.
		var param = new float[7];
		param[6] = carModelGroup.carList[page].carInfo.speed / MAX_CAR_STATS;
		param[0] = (carModelGroup.carList[page].carInfo.speed / MAX_CAR_STATS);
		param[1] = (carModelGroup.carList[page].carInfo.addition / MAX_CAR_STATS);
		param[2] = (carModelGroup.carList[page].carInfo.addition / MAX_CAR_STATS);
		param[3] = (carModelGroup.carList[page].carInfo.armor / MAX_CAR_STATS);
		param[4] = (carModelGroup.carList[page].carInfo.weapon / MAX_CAR_STATS);
		param[5] = (carModelGroup.carList[page].carInfo.sideweapon / MAX_CAR_STATS);
		carStats.DrawPolygon(6, param);
		// The background polygon is turned off, redrawn with six sides and turned back on at every
		// page change.
		carStatsBG.gameObject.SetActive(false);
		carStatsBG.DrawPolygon(6);
		carStatsBG.gameObject.SetActive(true);
	}

	/// <summary>
	/// Plays the fail sound itself when the level is too low, so callers only need to return on
	/// false.
	/// </summary>
	private bool CheckLevelUnlock(int car)
	{
		if (m_UserLevel >= carModelGroup.carList[car].carInfo.unlockLevel)
			return true;
		else {
			SoundManager.Instance.PlayOnShoot(SoundType.Fail);
			return false;
		}
	}

	public void SelectCar(int car)
	{
		if (!CheckLevelUnlock(car))
		{
			return;
		}
		SoundManager.Instance.PlayOnShoot(SoundType.Click);
		CarModel.s_CurrentCarModel = car;
		Profile.Instance.SaveCarCurrent();
		Upgrade.Instance.UpdateUI();
		ClosePanel();
	}

	public void BuyCar(int car)
	{
		// Gems are checked before level, so a player short on both gets the not-enough-gem event
		// rather than the fail sound.
		int costGem = carModelGroup.carList[car].carInfo.unlockGem;
		if (BattleManager.Instance.playerInfo.gem < costGem)
		{
			this.PostEvent(EventID.ActiveNotEnoughGem, true);
			return;
		}
		if (!CheckLevelUnlock(car))
		{
			return;
		}
		if((bool)SoundManager.Instance) {
			SoundManager.Instance.PlayOnShoot(SoundType.BuySuccess);
		}
		// Gems are deducted and the unlock flag is set and saved before the buttons flip; the
		// purchase is then logged, and car and currency data are submitted to the backup manager.
		BattleManager.Instance.playerInfo.SubGem(costGem);
		CarModel.carUpgradeInfoJson.upgradeInfo[car].unlock = 1;
		Profile.Instance.SaveCarUpgradeInfo();
		
		carShopItem[car].buttonSelect.SetActive(true);
		carShopItem[car].buttonBuy.SetActive(false);

		GoogleAnalyticsControl.instance.LogEvent(TypeAnalyticsEvent.CarUnlock, carModelGroup.carList[car].carInfo.name, string.Empty, 0L);
		SingletonParent<BackupManager>.instance.SubmitData<CarDataModel>();
		SingletonParent<BackupManager>.instance.SubmitData<CurrencyDataModel>();
	}

	public void ClosePanel()
	{
		GetComponent<EffectPanel>().BtnClose(SoundType.Click);
		Upgrade.Instance.Open();
		SoundManager.Instance.PlayOnShoot(SoundType.MenuTrasitionOut);
	}

	/// <summary>
	/// Puts a special-condition item into its purchasable state: shows buy with the car's gem price
	/// and hides the progress bar, description, video button and counter.
	/// </summary>
	public void SetupButtonWithSpecialConditional(CarShopItem item) {
		if (item.progressBar != null) {
			item.progressBar.objectBar.SetActive(false);
		}

		item.textSpecial.gameObject.SetActive(false);
		item.buttonBuy.SetActive(true);
		item.textPriceGem.text = carModelGroup.carList[item.id].carInfo.unlockGem.ToString();
		if(item.watchVideo != null) {
			item.watchVideo.gameObject.SetActive(false);
		}
		if(item.counterText != null) {
			item.counterText.gameObject.SetActive(false);
		}
	}
	
	public void WatchVideo(CarShopItem item) {
		item.textPriceGem.text = carModelGroup.carList[item.id].carInfo.unlockGem.ToString();

        // Uses an AdMob reward video when one is loaded, otherwise Unity Ads; both are handed the
        // item.
        if(Plugin.AdmobController.instance.CheckLoadRewardVideo()) {
			Plugin.AdmobController.instance.ShowRewardVideo(TypeVideoAds.AdsRewardCar, item);
		} else {
			UnityAdsControl.instance.ShowUnityAds(TypeVideoAds.AdsRewardCar, item);
		}
	}

	/// <summary>
	/// The last watch time is read from the PlayerPrefs key lastimewatch in invariant culture. With
	/// no stored value, time stays at DateTime's default, so the elapsed span is huge and the video
	/// is ready.
	/// </summary>
	public void SetUpTimeCounter(CarShopItem item) {
		DateTime time = new DateTime();
		if (PlayerPrefs.GetString("lastimewatch") != null && PlayerPrefs.GetString("lastimewatch") != string.Empty) {
			time = DateTime.Parse(PlayerPrefs.GetString("lastimewatch"), System.Globalization.CultureInfo.InvariantCulture);
		}
		DateTime currentTime = DateTime.Now;
		TimeSpan timeSpan = currentTime.Subtract(time);
		int secondForTimeSpawn = (int)timeSpan.TotalSeconds;
		//5p * 60s
		if (secondForTimeSpawn >= 300 || PlayerPrefs.GetString("lastimewatch") == string.Empty) {
			if(item.watchVideo != null) {
				item.watchVideo.interactable = true;
			}
			item.UnSubmit().SetTimeValue(5, 0);
		}
		else {
			if(item.watchVideo != null) {
				item.watchVideo.interactable = false;
			}
			// Remaining time from elapsed minutes and seconds, e.g. 1m20s elapsed gives 3 and 40.
			item.Submit().SetTimeValue(timeSpan.Minutes <= 0 ? 4 : 4 - timeSpan.Minutes, 60 - timeSpan.Seconds);
		}
	}
}
