/*
 * Exercises the upgrade, car, paint, pickup and extra-item shops. Each test boots, buys once
 * without funds to see the notice and no change, tops up with AddCoin or AddGem, buys again, and
 * then checks levels, balances and the saved backup. Backup reads the only user under USERDATA in
 * the database JSON file, so a test can tell the cloud copy apart from local state.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json.Linq;
using Start;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UpgradeShopTests : GameTest
	{
		static CarUpgradeInfo Car(int car)
		{
			return CarModel.carUpgradeInfoJson.upgradeInfo[car];
		}

		static PlayerInfo Wallet()
		{
			return BattleManager.Instance.playerInfo;
		}

		static bool NoticeShown(bool gem)
		{
			UITopPlayerInfo top = UITopPlayerInfo.s_Instance;
			// true selects the gem notice and false selects the coin notice.
			return (gem ? top.panelNotEnoughGem : top.panelNotEnoughCoin).activeSelf;
		}

		/// <summary>A node of the player's backup in the stand-in Realtime Database.</summary>
		static JObject Backup(string node)
		{
			string file = Path.Combine(Engine.ServerStatePath, "firebase-database.json");
			JObject users = (JObject)JObject.Parse(File.ReadAllText(file))["USERDATA"];
			// Each node holds a JSON string, so it is parsed a second time. Single throws unless
			// exactly one user is stored.
			return JObject.Parse((string)users.Properties().Single().Value[node]);
		}

		static CarUpgradeInfo BackedUpCar(int car)
		{
			return JsonUtility.FromJson<CarUpgradeInfoJson>((string)Backup("carData")["upgrade"]).upgradeInfo[car];
		}

		[Fact]
		public void CarStatsCostCoinsExceptTheFirstSideAndTurretLevelInGemsAndAreBackedUpOnLeaving()
		{
			Boot();
			Type("MainMenu.ShowUpgrade");
			Type("Upgrade.BtnMainWeapon");
			// Main weapon level 2 costs 2000 coins, more than the starting 100, so the buy is
			// refused.
			Assert.Equal("2000", Upgrade.Instance.Price.text);
			Type("Upgrade.BtnBuy");
			Assert.True(NoticeShown(false));
			Assert.Equal(1, Car(0).main);

			Type("PlayerInfo.AddCoin 100000");
			Type("Upgrade.BtnBuy");
			Assert.Equal(2, Car(0).main);
			// 100 + 100000 - 2000 = 98100.
			Assert.Equal(98100, (int)Wallet().coin);
			Assert.Equal(1, AchievementControl.instance.GetAchievementObject(AchievementCategory.UpgradeMainWeapon).valueCheck);

			Type("Upgrade.BtnTurrets");
			// The first turret level is priced in gems (15, with the gem icon shown) and leaves
			// coins at 98100.
			Assert.Equal("15", Upgrade.Instance.Price.text);
			Assert.True(Upgrade.Instance.imgGem.activeSelf);
			Type("Upgrade.BtnBuy");
			Assert.True(NoticeShown(true));
			Assert.Equal(0, Car(0).special);
			Type("PlayerInfo.AddGem 15");
			Type("Upgrade.BtnBuy");
			Assert.Equal(1, Car(0).special);
			Assert.Equal(0, (int)Wallet().gem);
			Assert.Equal(98100, (int)Wallet().coin);
			Type("Upgrade.BtnBuy");
			// The next turret level is priced in coins again: 2000 (98100 to 96100).
			Assert.Equal(2, Car(0).special);
			Assert.Equal(96100, (int)Wallet().coin);

			Type("Upgrade.BtnBack");
			Assert.True(Host.InMainMenu());
			// Leaving the screen writes the backup, so the backed-up turret level and coin balance
			// match local state.
			Assert.Equal(2, BackedUpCar(0).special);
			Assert.Equal(96100, (int)Backup("currency")["coin"]);
			Restart();
			Assert.Equal(2, Car(0).main);
			Assert.Equal(2, Car(0).special);
			Assert.Equal(96100, (int)Wallet().coin);
		}

		[Fact]
		public void UpgradesStopAtLevelTen()
		{
			// The saved car has main at 9 and every other stat at 10; the boost pickup is saved at
			// 10.
			ObscuredPrefs.SetString(Profile.KEY_CAR_UPGRADE_INFO, "{\"upgradeInfo\":[{\"main\":9,\"armor\":10,\"unlock\":1,\"side\":10,\"special\":10,\"currentColor\":1}]}");
			ObscuredPrefs.SetInt(Profile.KEY_ITEM_NAME[0], 10);
			Boot();
			Type("PlayerInfo.AddCoin 100000");
			Type("MainMenu.ButtonUpgradePickup");
			Assert.False(PickupUpgrade.Instance.BtUpgrade.gameObject.activeSelf);
			// The upgrade button is hidden at level 10, and calling its handler anyway charges
			// nothing: coins stay at 100100.
			Type("PickupUpgrade.Event_Button_Upgrade");
			Assert.Equal(10, Wallet().levelItems[ItemEnum.Boost]);
			Assert.Equal(100100, (int)Wallet().coin);

			Type("MainMenu.ShowUpgrade");
			Type("Upgrade.BtnMainWeapon");
			Type("Upgrade.BtnBuy");
			Assert.Equal(10, Car(0).main);
			// Buying main from 9 to 10 reaches the cap: the price reads Done, the button is
			// disabled and SpecialPack012 opens.
			Assert.Equal("Done", Upgrade.Instance.Price.text);
			Assert.False(Upgrade.Instance.BuyButton.enabled);
			Assert.Equal(1, DataManager.s_Instance.GetOpenSpecialPack(TypeSpecialPack.SpecialPack012));
			int shown = Upgrade.Instance.animPanelDetail.Calls.Count;
			Type("Upgrade.BtnSideWeapon");
			// Selecting an already maxed stat adds no call to the detail animator.
			Assert.Equal(shown, Upgrade.Instance.animPanelDetail.Calls.Count);
		}

		[Fact]
		public void TheUpgradeScreenCanBeLeftWhenAdsAreRemoved()
		{
			// Set before Boot so the removed-ads flag is read at startup.
			ObscuredPrefs.SetInt(Profile.KEY_REMOVED_ADS, 1);
			Boot();
			Type("MainMenu.ShowUpgrade");
			Type("Upgrade.BtnBack");
			Assert.True(Host.InMainMenu());
		}

		[Fact]
		public void ACarIsBoughtWithGemsOnceThePlayerHasItsLevelThenSelected()
		{
			Boot();
			Type("MainMenu.ShowCarShop 1");
			Type("frames 30");
			Assert.Equal("Titan", CarShopTitle());
			Type("CarShop.BuyCar 1");
			Assert.True(NoticeShown(true));
			Type("PlayerInfo.AddGem 100");
			Type("CarShop.BuyCar 1");
			// Even with 100 gems the buy is refused and nothing is charged, because the player's
			// level is still too low.
			Assert.Equal(0, Car(1).unlock);
			Assert.Equal(100, (int)Wallet().gem);

			// Experience one past the level list entry at index 3 lifts the player's level after
			// restart. The car then costs 20 gems (100 to 80).
			ObscuredPrefs.SetInt(Profile.KEY_EXPERIENCE, BattleManager.Instance.PlayerLvlList()[3] + 1);
			Restart();
			Type("MainMenu.ShowCarShop 1");
			Type("CarShop.BuyCar 1");
			Assert.Equal(1, Car(1).unlock);
			Assert.Equal(80, (int)Wallet().gem);
			Type("CarShop.SelectCar 1");
			Assert.Equal(1, CarModel.s_CurrentCarModel);
			Assert.Equal(1, BackedUpCar(1).unlock);
			Restart();
			Assert.Equal(1, CarModel.s_CurrentCarModel);
			Assert.Equal(1, Car(1).unlock);
		}

		static string CarShopTitle()
		{
			return Object.FindObjectOfType<CarShop>().textCarName.text;
		}

		[Fact]
		public void SpecialCarsOpenToGemsAfterEnoughVideosOrKillsButNotForABundleFlag()
		{
			// The counters start one short: 4 videos and 499 kills, with the Bundle flag already
			// at 1.
			PlayerPrefs.SetInt(ConditionType.Ads.ToString(), 4);
			PlayerPrefs.SetInt(ConditionType.Kill.ToString(), 499);
			PlayerPrefs.SetInt(ConditionType.Bundle.ToString(), 1);
			Boot();
			// The 500th kill opens car 6; the fifth video below opens car 7. Car 8 stays closed
			// even though its Bundle flag is set.
			SpecialConditionData.s_Instance.SubmitData(ConditionType.Kill, 1);
			Type("MainMenu.ShowCarShop 7");
			CarShop shop = Object.FindObjectOfType<CarShop>();
			Assert.False(shop.carShopItem[7].buttonBuy.activeSelf);
			Type("CarShop.WatchVideo carShopItem7");
			Assert.Equal(5, PlayerPrefs.GetInt("Ads"));
			Assert.True(shop.carShopItem[7].buttonBuy.activeSelf);
			// The watch button is disabled once the video has been watched.
			Assert.False(shop.carShopItem[7].watchVideo.interactable);
			Assert.True(shop.carShopItem[6].buttonBuy.activeInHierarchy);
			Assert.False(shop.carShopItem[8].buttonBuy.activeInHierarchy);

			Type("PlayerInfo.AddGem 300");
			Type("CarShop.BuyCar 6");
			Type("CarShop.BuyCar 7");
			Assert.Equal(1, Car(6).unlock);
			Assert.Equal(1, Car(7).unlock);
			// 300 gems pay for cars 6 and 7 together, leaving 0.
			Assert.Equal(0, (int)Wallet().gem);
		}

		[Fact]
		public void TheVideoCountdownShowsWhatIsLeftOfItsFiveMinutes()
		{
			// The time is stored in the invariant culture and read under de-DE. 300 - 80 = 220
			// seconds, which is 3 minutes 40, so the counter begins "3 : ".
			PlayerPrefs.SetString("lastimewatch", System.DateTime.Now.AddSeconds(-80).ToString(CultureInfo.InvariantCulture));
			Boot();
			TypeInCulture("de-DE", "MainMenu.ShowCarShop 7");
			CarShopItem item = Object.FindObjectOfType<CarShop>().carShopItem[7];
			Assert.False(item.watchVideo.interactable);
			Assert.StartsWith("3 : ", item.counterText.text.text);
		}

		[Fact]
		public void APaintIsBoughtWithGemsEquippedAndCountedInTheGallery()
		{
			Boot();
			Type("MainMenu.ShowCarPainShop");
			Type("ColorShop.btnSelectCar 2");
			// Colour 2 costs 5 gems; 20 - 5 = 15.
			Assert.Equal("5", ColorShop.Instance.TxtInfoPrice.text);
			Type("ColorShop.BuyCar");
			Assert.True(NoticeShown(true));
			Assert.False(CarModel.s_CarColorUnlock[2]);
			Type("PlayerInfo.AddGem 20");
			Type("ColorShop.BuyCar");
			Type("ColorShop.SelectColor");
			Assert.Equal(15, (int)Wallet().gem);
			Assert.Equal(2, Car(0).currentColor);
			Assert.Equal(2, BackedUpCar(0).currentColor);
			// The backed-up colour list includes 2, and so does the current colour.
			Assert.Contains(2, JsonUtility.FromJson<CarColorJson>((string)Backup("carData")["colors"]).unlockColor);
			Type("ColorShop.ClosePanel");
			Assert.False(Upgrade.Instance.panelPaintShop.activeSelf);
			// Escape leaves the paint screen and returns to the main menu.
			Type("key Escape");
			Assert.True(Host.InMainMenu());

			Restart();
			Assert.True(CarModel.s_CarColorUnlock[2]);
			Assert.Equal(2, Car(0).currentColor);
			Type("PanelCar.Show");
			// After restart the gallery counts two unlocked colours out of 26.
			Assert.Equal("02/26", Object.FindObjectOfType<PanelCar>().textCounter.text);
		}

		[Fact]
		public void SpecialPaintsAndPaintsAboveThePlayersLevelShowNoPrice()
		{
			Boot();
			Type("MainMenu.ShowCarPainShop");
			ColorShop shop = ColorShop.Instance;
			foreach (CarColorEnum special in new[] { CarColorEnum.Special1, CarColorEnum.Special2, CarColorEnum.ArmorCamo1, CarColorEnum.ArmorCamo2 })
			{
				// Special colours show a lock image and no price.
				Type("ColorShop.btnSelectCar " + (int)special);
				Assert.True(shop.imageLockSpecial.activeSelf);
				Assert.False(shop.InforCoinParent.activeSelf);
			}
			Type("ColorShop.btnSelectCar 3");
			// Colour 3 needs level 5, so it shows that text and no price. Colour 2 is priced.
			Assert.Equal("Unlock at level 5", shop.lockLevel.text);
			Assert.True(shop.lockLevel.gameObject.activeSelf);
			Assert.False(shop.InforCoinParent.activeSelf);
			Type("ColorShop.btnSelectCar 2");
			Assert.True(shop.InforCoinParent.activeSelf);
		}

		[Fact]
		public void PickupItemsUpgradeWithCoinsInTheMenuAndThePanelCloses()
		{
			Boot();
			Type("MainMenu.ButtonUpgradePickup");
			Type("PickupUpgrade.ChooseItem 1");
			Type("PickupUpgrade.Event_Button_Upgrade");
			// With 100 coins the magnet upgrade is refused and stays at level 1.
			Assert.True(NoticeShown(false));
			Assert.Equal(1, Wallet().levelItems[ItemEnum.Magnet]);
			Type("PlayerInfo.AddCoin 1000");
			Type("PickupUpgrade.Event_Button_Upgrade");
			Assert.Equal(2, Wallet().levelItems[ItemEnum.Magnet]);
			// Magnet level 2 costs 800: 100 + 1000 - 800 = 300. Unlike car stats, the backup is
			// written at once.
			Assert.Equal(300, (int)Wallet().coin);
			Assert.Equal(300, (int)Backup("currency")["coin"]);

			Type("PickupUpgrade.BtnBack");
			// Back only fires the Close trigger; the panel is hidden when UIPanel.Hide runs.
			Assert.Contains("SetTrigger Close", PickupUpgrade.Instance.panelUI.GetComponent<Animator>().Calls);
			Type("UIPanel.Hide");
			Assert.False(MainMenu.Instance.panelPickup.activeSelf);
			Restart();
			Assert.Equal(2, Wallet().levelItems[ItemEnum.Magnet]);
		}

		[Fact]
		public void TheLastPickupLevelIsBoughtAndBackedUp()
		{
			ObscuredPrefs.SetInt(Profile.KEY_ITEM_NAME[1], 9);
			Boot();
			Type("PlayerInfo.AddCoin 100000");
			Type("MainMenu.ButtonUpgradePickup");
			Type("PickupUpgrade.ChooseItem 1");
			// Level 9 to 10 is the last step: the button hides and the backup stores 10 at index
			// 1.
			Type("PickupUpgrade.Event_Button_Upgrade");
			Assert.Equal(10, Wallet().levelItems[ItemEnum.Magnet]);
			Assert.False(PickupUpgrade.Instance.BtUpgrade.gameObject.activeSelf);
			Assert.Equal(10, (int)Backup("pickup")["levels"][1]);
			Assert.Equal((int)Wallet().coin, (int)Backup("currency")["coin"]);
			// Choosing the maxed item again must run without error.
			Type("PickupUpgrade.ChooseItem 1");
		}

		[Fact]
		public void AnExtraItemIsBoughtForGoodWithGems()
		{
			Boot();
			Type("MainMenu.ShowExtraItemShop");
			Type("frames 30");
			// The extra item list1 costs 40 gems (100 to 60) and marks only DoubleCoin as bought.
			Type("Panel_ExtraItems.BuyExtraItem list1");
			Assert.True(NoticeShown(true));
			Type("PlayerInfo.AddGem 100");
			Type("Panel_ExtraItems.BuyExtraItem list1");
			Assert.True(ExtraItemController.s_ExtraItemList[(int)ExtraItem.DoubleCoin].isBought);
			Assert.False(ExtraItemController.s_ExtraItemList[(int)ExtraItem.DoubleExp].isBought);
			Assert.Equal(60, (int)Wallet().gem);
			// The backup records the item at index 1, and the bought flag is reloaded after
			// restart.
			Assert.True((bool)Backup("extraItem")["itemsBought"][1]);
			Restart();
			Assert.True(ExtraItemController.s_ExtraItemList[(int)ExtraItem.DoubleCoin].isBought);
		}
	}
}
