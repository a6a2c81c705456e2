/*
 * Drives the game from a fresh install by typed commands to check gasoline, roads and drones. Each
 * play spends one gas, the refill timer adds gas when due and catches up for time spent closed,
 * road choices and random-road mode persist, and drones unlock with gems and upgrade with coins.
 * Tests seed ObscuredPrefs or PlayerPrefs before Boot so the game reads them at start, and call
 * Restart to prove a change was saved.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class GasRoadDroneTests : GameTest
	{
		/// <summary>
		/// Current gasoline, which the player info holds in its key field.
		/// </summary>
		static int Gas()
		{
			return BattleManager.Instance.playerInfo.key;
		}

		[Fact]
		public void PlayCostsOneGasAndTheCarShowThenLoadsTheRun()
		{
			Boot();
			Type("MainMenu.ButtonPlay");
			// One play from a fresh tank leaves 9, so a new install starts at 10.
			Assert.Equal(9, Gas());
			Assert.Equal("SetBool state False", MainMenu.Instance.carShowMainMenu.myAnim.Calls[^1]);
			Type("CarShowMainMenu.EventEndHideCar");
			Assert.Equal("InGame", SceneManager.GetActiveScene().name);

			// The 9 survives the restart, so the spend was saved.
			Restart();
			Assert.Equal(9, Gas());
		}

		[Fact]
		public void WithNoGasTheMapsPlayButtonShowsTheNoticeAndStaysOnTheMap()
		{
			// A saved count of 0, set before Boot, starts the game with an empty tank.
			ObscuredPrefs.SetInt(Profile.KEY_KEY, 0);
			Boot();
			Type("MainMenu.ShowRoadShop");
			Type("GlobalMap.ButtonPlay");
			Assert.True(UITopPlayerInfo.s_Instance.panelNotEnoughGasoline.activeSelf);
			Assert.Equal(0, Gas());
			Assert.Equal("Road", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void GasRefillsOneWhenItsTimeComesAndWhileClosedUpToTen()
		{
			Boot();
			for (int i = 0; i < 3; i++)
				Type("MainMenu.ButtonPlay");
			// Three plays take 10 down to 7; below full, the timer text shows and starts at
			// 00:09:, and the key panel's countdown shows the same text.
			Assert.Equal(7, Gas());
			UITopPlayerInfo top = UITopPlayerInfo.s_Instance;
			Assert.True(top.txtTimeKey.gameObject.activeSelf);
			Assert.StartsWith("00:09:", top.txtTimeKey.text);
			Assert.Equal(top.txtTimeKey.text, top.panelKey.txtCountDown.text);

			// Moving the saved next-refill time one second into the past lets the next 30 frames
			// add one gas, 7 to 8.
			KeyLifeRuntime.instance.SaveDataTime(KeyLifeRuntime.KEY_TIME_NEXT, DateTime.Now.AddSeconds(-1));
			Type("frames 30");
			Assert.Equal(8, Gas());

			// Setting the saved real time 35 minutes back credits the closed time at restart; with
			// a timer near ten minutes that is 3 more gas, 8 + 3 = 11, which is capped at 10, and
			// a full tank hides the countdown.
			KeyLifeRuntime.instance.SaveDataTime(KeyLifeRuntime.KEY_TIME_REAL, DateTime.Now.AddMinutes(-35));
			Restart();
			Assert.Equal(10, Gas());
			Type("frames 30");
			Assert.False(UITopPlayerInfo.s_Instance.panelKey.txtCountDown.gameObject.activeSelf);
		}

		[Fact]
		public void PickedRoadAndRandomRoadsAreSavedAndTheSecondMapUnlocksAtLevel20()
		{
			Boot();
			Type("MainMenu.ShowRoadShop");
			MapInfo[] maps = Array.ConvertAll(GlobalMap.s_Instance.mapList, m => m.GetComponent<MapInfo>());
			Assert.False(maps[0].showlock.activeSelf);
			Assert.True(maps[1].showlock.activeSelf);
			// Road index 3 is RoadEnum.Red_4, and after restart the profile holds it as
			// CurrentRoadColor 3.
			Type("GlobalMap.SelectRoad 3");
			Assert.Equal(RoadEnum.Red_4, BattleManager.Instance.CurrentRoadColor);
			// Random-road mode hides the map's location marker.
			Type("randomRoad.set_isOn true");
			Assert.False(GlobalMap.s_Instance.locationPoint.activeSelf);

			// Experience one past the level-20 entry of PlayerLvlList unlocks the second map at
			// the next boot.
			ObscuredPrefs.SetInt(Profile.KEY_EXPERIENCE, BattleManager.Instance.PlayerLvlList()[20] + 1);
			Restart();
			Assert.Equal(3, Profile.Instance.CurrentRoadColor);
			Assert.True(Profile.Instance.RandomRoad);
			// Seeding Unity's generator identically before the expected draw and before
			// BattleManager.Init makes Init's pick from 0 to 10 match it.
			UnityEngine.Random.InitState(1);
			RoadEnum road = (RoadEnum)UnityEngine.Random.Range(0, 11);
			UnityEngine.Random.InitState(1);
			Type("BattleManager.Init");
			Assert.Equal(road, BattleManager.Instance.CurrentRoadColor);
			Type("MainMenu.ShowRoadShop");
			Assert.False(GlobalMap.s_Instance.mapList[1].GetComponent<MapInfo>().showlock.activeSelf);
			Assert.True(GlobalMap.s_Instance.randomRoad.isOn);
		}

		[Fact]
		public void DronesUnlockWithGemsUpgradeWithCoinsAndTheChoiceIsSaved()
		{
			// 300 gems pay the unlock and 2000 coins the upgrade: the unlock takes all 300 gems
			// and the upgrade 1200 coins, leaving 800.
			ObscuredPrefs.SetInt(Profile.KEY_GEM, 300);
			ObscuredPrefs.SetInt(Profile.KEY_COIN, 2000);
			Boot();
			Type("MainMenu.ButtonUpgradeDrone");
			Type("UpgradeDrone.BtnNextDroneLeft");
			Type("UpgradeDrone.ButtonUpgradeDroneLeft");
			Assert.Equal(0, (int)BattleManager.Instance.playerInfo.gem);
			Type("UpgradeDrone.ButtonUpgradeDroneLeft");
			Assert.Equal(800, (int)BattleManager.Instance.playerInfo.coin);
			// The pref holds the left drone's level, 2 after one upgrade.
			Assert.Equal(2, PlayerPrefs.GetInt("DroneSlowLeft"));

			Restart();
			Assert.Equal(1, DataManager.s_Instance.GetCurrentDrone(DroneSide.Left));
			// One frame lets the car model show the chosen drone's sprite before it is compared.
			Type("frames 1");
			CarModel car = CarModelGroup.s_CurrentGroup.carList[CarModel.s_CurrentCarModel];
			Assert.Equal(BattleManager.Instance.resources.GetDroneSprite(DroneType.DroneSlow).sprite_UI, car.droneSprite[0].sprite);
			Type("MainMenu.ButtonUpgradeDrone");
			Assert.Equal(2, UnityEngine.Object.FindObjectOfType<UpgradeDrone>().droneUILeft.drone.level);
		}

		[Fact]
		public void DroneCapIsTenAndAnUnlockWithoutGemsShowsTheNotice()
		{
			// A saved level of 10 is the cap, so the upgrade button hides and a press leaves the
			// level at 10.
			PlayerPrefs.SetInt("DroneBulletLeft", 10);
			Boot();
			Type("MainMenu.ButtonUpgradeDrone");
			UpgradeDrone drones = UnityEngine.Object.FindObjectOfType<UpgradeDrone>();
			Assert.False(drones.droneUILeft.btnUpgrade.gameObject.activeSelf);
			Type("UpgradeDrone.ButtonUpgradeDroneLeft");
			Assert.Equal(10, PlayerPrefs.GetInt("DroneBulletLeft"));
			// No gems were seeded, so unlocking the right drone shows the not-enough-gems notice.
			Type("UpgradeDrone.ButtonUpgradeDroneRight");
			Assert.True(UITopPlayerInfo.s_Instance.panelNotEnoughGem.activeSelf);
		}
	}
}
