/*
 * Walks the main menu's navigation. Road, drone and car-shop scenes open from the menu and return
 * to it without the splash screen. The notice board's pages depend on player level and reads are
 * remembered, settings persist across restarts, and Escape closes a panel, leaves a scene or asks
 * to quit.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.Unity;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class MenuFrameTests : GameTest
	{
		static string ActiveScene()
		{
			return SceneManager.GetActiveScene().name;
		}

		[Fact]
		public void MenuScenesOpenAndTheirBackButtonsBringTheMenuBackWithoutTheSplash()
		{
			Boot();
			// Argument 1 picks the map page; 15 frames let the scroll reach page 1 before it is
			// read.
			Type("MainMenu.ShowRoadShop 1");
			Assert.Equal("Road", ActiveScene());
			Type("frames 15");
			Assert.Equal(1, GlobalMap.s_Instance.m_ScrollMap.CurrentPage());
			Type("GlobalMap.ClosePanel");
			Assert.True(Host.InMainMenu());

			Type("MainMenu.ButtonUpgradeDrone");
			Assert.Equal("Drone", ActiveScene());
			Type("UpgradeDrone.ButtonHome");
			Assert.True(Host.InMainMenu());

			// Argument 2 opens the car shop with car 2 shown, as the Upgrade and CarShop statics
			// record.
			Type("MainMenu.ShowCarShop 2");
			Assert.Equal("UpgradeCar", ActiveScene());
			Assert.Equal(Upgrade.Panel.CarShop, Upgrade.s_OpenShop);
			Assert.Equal(2, CarShop.s_ShowCar);
			Type("Upgrade.BtnBack");
			Assert.True(Host.InMainMenu());
			Assert.False(MainMenu.Instance.splashScreen.activeSelf);
		}

		[Fact]
		public void NoticeBoardShowsThePagesOfThePlayersLevelAndRemembersWhichWereRead()
		{
			Boot();
			PanelNotice notice = PanelNotice.s_Instance;
			Assert.True(notice.gameObject.activeSelf);
			// A new player's board has pages 0 and 1.
			Assert.Equal(new[] { 0, 1 }, notice.pageID);
			Type("PanelNotice.RateGame");
			Assert.Equal("market://details?id=" + Application.identifier, Engine.OpenedUrls.Single());
			Type("PanelNotice.NextPage");
			Assert.Equal(1, notice.m_CurrentPage);
			Type("PanelNotice.ShareLink");
			Assert.Single(FB.SharedLinks);
			Type("PanelNotice.ClosePanel");
			Assert.False(notice.gameObject.activeSelf);
			// Closing hides the board and its star.
			Assert.False(notice.star.activeSelf);

			// Experience one past the level-5 entry adds page 2, so the board opens again after
			// restart.
			ObscuredPrefs.SetInt(Profile.KEY_EXPERIENCE, BattleManager.Instance.PlayerLvlList()[5] + 1);
			Restart();
			notice = PanelNotice.s_Instance;
			Assert.True(notice.gameObject.activeSelf);
			Assert.Equal(new[] { 0, 1, 2 }, notice.pageID);
			Type("frames 1");
			Type("PanelNotice.ClosePanel");
			Assert.False(notice.gameObject.activeSelf);
		}

		[Fact]
		public void SettingsSwitchesAndVolumesAreSavedAndRandomRoadFollowsItsTick()
		{
			Boot();
			Type("MainMenu.ShowSetting");
			// Turning music off sets the background music volume to 0 at once.
			Type("ToggleMusic.set_isOn false");
			Assert.Equal(0f, SoundManager.Instance.m_BgMusic.volume);
			Type("SliderSound.set_value 0.5");
			Type("ToggleRandomRoad.set_isOn true");
			Assert.True(Profile.Instance.RandomRoad);
			Type("ToggleRandomRoad.set_isOn false");
			Assert.False(Profile.Instance.RandomRoad);
			// The tick is set on again, so the restart checks a value saved after a change.
			Type("ToggleRandomRoad.set_isOn true");
			Type("Setting.BtnClose");
			Type("DeactiveObject.Deactive");
			Assert.False(MainMenu.Instance.PanelSetting.activeSelf);

			Restart();
			// Music off is saved as 0 and sound as 0.5, so after restart the sound toggle shows on
			// and the music toggle off.
			Assert.Equal(0f, BattleManager.Instance.GetValueMusic());
			Assert.Equal(0.5f, BattleManager.Instance.GetValueSound());
			Assert.True(Profile.Instance.RandomRoad);
			Type("MainMenu.ShowSetting");
			Assert.False(Setting.Instance.ToggleMusic.isOn);
			Assert.True(Setting.Instance.ToggleSound.isOn);
			Assert.True(Setting.Instance.ToggleRandomRoad.isOn);
		}

		[Fact]
		public void BackKeyClosesTheOpenPanelOrLeavesTheSceneAndOnTheMenuAsksToQuit()
		{
			Boot();
			Type("MainMenu.ShowAbout");
			Type("MainMenu.CloseAbout");
			Type("PanelAbout.Deactive");
			Assert.False(MainMenu.Instance.PanelAbout.activeSelf);
			Type("MainMenu.ShowSetting");
			// With Setting open, one Escape sets its animator's state to false and also shows the
			// quit panel.
			Type("key Escape");
			Assert.Equal("SetBool state False", Setting.Instance.myAnim.Calls.Last());
			GameObject quit = NotifyInfo.Instance.panelQuitGame;
			Assert.True(quit.activeSelf);
			Type("NotifyInfo.ButtonCancel");
			Assert.False(quit.activeSelf);

			Type("MainMenu.ShowRoadShop");
			// In the Road scene, Escape returns to the menu without the quit panel; on the menu a
			// further Escape raises it and ExitGame requests the quit.
			Type("key Escape");
			Assert.True(Host.InMainMenu());
			Assert.False(quit.activeSelf);

			Type("key Escape");
			Type("NotifyInfo.ExitGame");
			Assert.True(Engine.QuitRequested);
		}
	}
}
