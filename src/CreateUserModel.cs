/*
 * Defines the snapshot models used for cloud backup. Each model's constructor reads current values
 * from live game singletons and static fields. Its RestoreData writes the deserialized values back
 * and saves them locally through the owning manager or Profile. UserDataModel holds every
 * sub-model as a JSON string in a public field, since JsonUtility serializes public fields and
 * skips the private ones. DataModelAttribute names the database node under which a single model is
 * stored when it is uploaded on its own.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
/// <summary>
/// The whole backup is a flat JSON object whose values are themselves JSON strings; the private m_
/// fields are only used while the constructor builds those strings.
/// </summary>
public class UserDataModel : IDataModel
{
	private CarDataModel m_CarData;
	public string drones;
	public string pickup;
	public string extraItem;
	public string cards;
	public string achievement;
	public string missionEvent;
	public string bundlePack;
	public string booster;
	public string currency;
	public string userInfo;
	public string consumableItem;
	public string carData;
	private ConsumableItemDataModel m_ConsumableItem;
	private UserInfoDataModel m_UserInfo;
	private CurrencyDataModel m_Currency;
	private DroneDataModel m_DroneData;
	private PickupUpgradeDataModel m_Pickup;
	private ExtraItemDataModel m_ExtraItem;
	private ListUserCardJson m_ListCards;
	private AchievementJson m_Achievement;
	private MissionJson m_MissionEvent;
	private BundlePackDataModel m_bundlePack;
	private BoosterDataModel m_Booster;

	public UserDataModel ()
	{
		m_CarData = new CarDataModel ();
		m_ConsumableItem = new ConsumableItemDataModel ();
		m_UserInfo = new UserInfoDataModel ();
		m_Currency = new CurrencyDataModel ();
		m_DroneData = new DroneDataModel ();
		m_Pickup = new PickupUpgradeDataModel ();
		m_ExtraItem = new ExtraItemDataModel ();
		// Cards, achievements and missions reuse the objects already held by their managers
		// instead of building new snapshot models.
		m_ListCards = DataManager.s_Instance.localUserData.userCardJson;
		m_Achievement = AchievementControl.instance.achievementJson;
		m_MissionEvent = EventController.s_Instance.missionJson;
		m_bundlePack = new BundlePackDataModel ();
		m_Booster = new BoosterDataModel ();
		// convert data to json
		carData = JsonUtility.ToJson (m_CarData);
		consumableItem = JsonUtility.ToJson (m_ConsumableItem);
		userInfo = JsonUtility.ToJson (m_UserInfo);
		currency = JsonUtility.ToJson (m_Currency);
		drones = JsonUtility.ToJson (m_DroneData);
		pickup = JsonUtility.ToJson (m_Pickup);
		extraItem = JsonUtility.ToJson (m_ExtraItem);
		cards = JsonUtility.ToJson (m_ListCards);
		achievement = JsonUtility.ToJson (m_Achievement);
		missionEvent = JsonUtility.ToJson (m_MissionEvent);
		bundlePack = JsonUtility.ToJson (m_bundlePack);
		booster = JsonUtility.ToJson (m_Booster);
	}

	/// <summary>
	/// Every sub-model is deserialized from its string and applied in turn. Achievements, missions
	/// and cards are replaced as whole objects on their managers and then saved through those
	/// managers.
	/// </summary>
	public void RestoreData ()
	{
		CarDataModel carDataModel = JsonUtility.FromJson<CarDataModel> (carData);
		carDataModel.RestoreData ();

		ConsumableItemDataModel itemModel = JsonUtility.FromJson<ConsumableItemDataModel> (consumableItem);
		itemModel.RestoreData ();

		UserInfoDataModel userModel = JsonUtility.FromJson<UserInfoDataModel> (userInfo);
		userModel.RestoreData ();

		CurrencyDataModel currencyModel = JsonUtility.FromJson<CurrencyDataModel> (currency);
		currencyModel.RestoreData ();

		DroneDataModel droneModel = JsonUtility.FromJson<DroneDataModel> (drones);
		droneModel.RestoreData ();

		PickupUpgradeDataModel pickModel = JsonUtility.FromJson<PickupUpgradeDataModel> (pickup);
		pickModel.RestoreData ();

		ExtraItemDataModel extraModel = JsonUtility.FromJson<ExtraItemDataModel> (extraItem);
		extraModel.RestoreData ();

		BundlePackDataModel bundlePackModel = JsonUtility.FromJson<BundlePackDataModel> (bundlePack);
		bundlePackModel.RestoreData ();

		BoosterDataModel boosterModel = JsonUtility.FromJson<BoosterDataModel> (booster);
		boosterModel.RestoreData ();

		AchievementControl.instance.achievementJson = JsonUtility.FromJson<AchievementJson> (achievement);
		AchievementControl.instance.SaveAchievement ();

		EventController.s_Instance.missionJson = JsonUtility.FromJson<MissionJson> (missionEvent);
		EventController.s_Instance.SaveDataMission ();
		DataManager.s_Instance.localUserData.userCardJson = JsonUtility.FromJson<ListUserCardJson> (cards);
		CardHandle.s_Instance.SaveUserCard ();

	}
}
[DataModelAttribute ("currency")]
public class CurrencyDataModel : IDataModel
{
	public int gem;
	public int coin;
	public int gas;

	public CurrencyDataModel ()
	{
		gem = (int)BattleManager.Instance.playerInfo.gem;
		coin = (int)BattleManager.Instance.playerInfo.coin;
		// The gas field carries playerInfo.key, and RestoreData saves it under the "Key" profile
		// entry.
		gas = (int)BattleManager.Instance.playerInfo.key;
	}

	public void RestoreData ()
	{
		BattleManager.Instance.playerInfo.gem = gem;
		BattleManager.Instance.playerInfo.coin = coin;
		BattleManager.Instance.playerInfo.key = gas;
		Profile.Instance.SaveObscured ("Coin", coin);
		Profile.Instance.SaveObscured ("Gem", gem);
		Profile.Instance.SaveObscured ("Key", gas);
	}
}
[DataModelAttribute ("userInfo")]
public class UserInfoDataModel : IDataModel
{
	public int exp;
	public int highScore;

	public UserInfoDataModel ()
	{
		exp = (int)BattleManager.Instance.playerInfo.experience;
		highScore = (int)BattleManager.Instance.playerInfo.highScore;
	}

	public void RestoreData ()
	{
		BattleManager.Instance.playerInfo.experience = exp;
		BattleManager.Instance.playerInfo.highScore = highScore;
		// save local
		Profile.Instance.SaveExperience (exp);
		BattleManager.Instance.playerInfo.RestoreHighScore (highScore);
	}
}
[DataModelAttribute ("consumableItem")]
public class ConsumableItemDataModel : IDataModel
{
	public int lottoTicket;
	public int freeSpin;

	public ConsumableItemDataModel ()
	{
		lottoTicket = PanelLotto.GetFreeTicketCount ();
		freeSpin = MysteryData.GetCountMystery ();
	}

	public void RestoreData ()
	{
		PanelLotto.RestoreFreeTicket (lottoTicket);
		MysteryData.SaveCountMystery (freeSpin);
	}
}
[DataModelAttribute ("carData")]
public class CarDataModel: IDataModel
{
	public string upgrade;
	public string colors;
	public int currentCar;

	public CarDataModel ()
	{
		// Upgrade and color data are nested again as JSON strings, so inside the backup they sit
		// three levels of JSON deep.
		upgrade = JsonUtility.ToJson (CarModel.carUpgradeInfoJson);
		colors = JsonUtility.ToJson (CarModel.carColorJson);
		currentCar = CarModel.s_CurrentCarModel;
	}

	public void RestoreData ()
	{
		CarModel.carUpgradeInfoJson = JsonUtility.FromJson<CarUpgradeInfoJson> (upgrade);
		CarModel.carColorJson = JsonUtility.FromJson<CarColorJson> (colors);
		CarModel.s_CurrentCarModel = currentCar;
		Profile.Instance.RestoreUnlockColor ();
		Profile.Instance.SaveCarUpgradeInfo ();
		Profile.Instance.SaveCarCurrent ();
	}
}
[DataModelAttribute ("drones")]
public class DroneDataModel : IDataModel
{
	public int currentDroneLeft, currentDroneRight;
	public List<int> droneLeftLevel = new List<int> ();
	public List<int> droneRightLevel = new List<int> ();

	public DroneDataModel ()
	{
		// Nine drone slots per side are captured. RestoreData reads the same nine indexes, so
		// restored lists need at least nine entries or indexing throws.
		for (int i = 0; i < 9; i++) {
			droneLeftLevel.Add (DataManager.s_Instance.GetDroneLevelByIndex (i, DroneSide.Left));
			droneRightLevel.Add (DataManager.s_Instance.GetDroneLevelByIndex (i, DroneSide.Right));
		}
		currentDroneLeft = DataManager.s_Instance.GetCurrentDrone (DroneSide.Left);
		currentDroneRight = DataManager.s_Instance.GetCurrentDrone (DroneSide.Right);
	}
	public void RestoreData ()
	{
		for (int i = 0; i < 9; i++) {
			DataManager.s_Instance.SaveDroneLevel (i, DroneSide.Left, droneLeftLevel [i]);
			DataManager.s_Instance.SaveDroneLevel (i, DroneSide.Right, droneRightLevel [i]);
		}
		DataManager.s_Instance.SetCurrentDrone(DroneSide.Left, currentDroneLeft);
		DataManager.s_Instance.SetCurrentDrone(DroneSide.Right, currentDroneRight);
		// All levels and the current drone on each side are set first, then local user data is
		// saved once.
		DataManager.s_Instance.SaveLocalUserData ();
	}
}

[DataModelAttribute ("pickup")]
public class PickupUpgradeDataModel : IDataModel
{
	public List<int> levels = new List<int> ();

	public PickupUpgradeDataModel ()
	{
		// Six item levels are read by casting 0 to 5 to ItemEnum. RestoreData saves level i under
		// Profile.KEY_ITEM_NAME[i], so that array must follow the same enum order.
		for (int i = 0; i < 6; i++) {
			levels.Add (BattleManager.Instance.playerInfo.levelItems [(ItemEnum)i]);
		}
	}

	public void RestoreData ()
	{
		for (int i = 0; i < 6; i++) {
			BattleManager.Instance.playerInfo.levelItems [(ItemEnum)i] = levels [i];
			Profile.Instance.SaveObscured (Profile.KEY_ITEM_NAME [i], levels [i]);
		}

	}
}

[DataModelAttribute ("extraItem")]
public class ExtraItemDataModel : IDataModel
{
	public List<bool> itemsBought = new List<bool> ();

	public ExtraItemDataModel ()
	{
		// The count follows the current extraItemList length. Restore loops over the local length
		// too, so a backup with fewer entries than the local list throws on itemsBought[i].
		for (int i = 0; i < ExtraItemController.s_Instance.extraItemJson.extraItemList.Length; i++) {
			itemsBought.Add (ExtraItemController.s_Instance.extraItemJson.extraItemList [i].isBought);
		}
	}

	public void RestoreData ()
	{
		for (int i = 0; i < ExtraItemController.s_Instance.extraItemJson.extraItemList.Length; i++) {
			ExtraItemController.s_Instance.extraItemJson.extraItemList [i].isBought = itemsBought [i];
		}
		ExtraItemController.s_Instance.SaveDataLocal ();
	}
}
[DataModelAttribute ("bundlePack")]
public class BundlePackDataModel : IDataModel
{
	public List<int> purchaseCount = new List<int> ();
	/// <summary>
	/// These names are the keys DataManager uses for purchase counts; purchaseCount[i] belongs to
	/// m_BundlePackName[i]. The array is private, so it is not written to the backup.
	/// </summary>
	string[] m_BundlePackName = {
		"VIP 0",
		"VIP 1",
		"VIP 2",
		"VIP 3",
		"VIP 4",
		"Vip 5"
	};

	public BundlePackDataModel ()
	{
		for (int i = 0; i < m_BundlePackName.Length; i++) {
			purchaseCount.Add (DataManager.s_Instance.GetDatabundlePackBuy (m_BundlePackName [i]));
		}
	}
        
	public void RestoreData ()
	{
		for (int i = 0; i < m_BundlePackName.Length; i++) {
			DataManager.s_Instance.RestoreDataBundlePackBuy (m_BundlePackName [i], purchaseCount [i]);
		}
	}
}
[DataModelAttribute ("booster")]
public class BoosterDataModel : IDataModel
{
	public List<int> boosterAmount = new List<int> ();

	public BoosterDataModel ()
	{
		// One amount per BoosterType value 0 to 5, cast to int for storage and restored in the
		// same order.
		for (int i = 0; i < 6; i++) {
			boosterAmount.Add ((int)DataManager.s_Instance.GetAmountBooster ((BoosterType)i));
		}
	}
        
	public void RestoreData ()
	{
		for (int i = 0; i < 6; i++) {
			DataManager.s_Instance.SetAmountBooster ((BoosterType)i, boosterAmount [i]);
		}
	}
}
/// <summary>
/// NodeName is the child key that BackupManager.SubmitData&lt;T&gt; writes a single model under.
/// </summary>
public class DataModelAttribute: Attribute
{
	public DataModelAttribute (string NodeName)
	{
		this.NodeName = NodeName;
	}

	public string NodeName { get; set; }
}
