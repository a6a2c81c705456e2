/*
 * Exercises the online features against the test's server data: redeem codes, leaderboards,
 * profile rename, avatar and Facebook link, backup and restore, event missions and ranking prizes,
 * the Christmas theme set by title data, and game services sign-in. Helpers type commands into
 * panels and read back the wallet, the notice text and the rows a list shows. Server data seeded
 * before Boot, or re-applied on each reset through Engine.Resetting, is what the next start reads.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Plugin;
using PlayFab;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class OnlineTests : GameTest
	{
		static PlayerInfo Wallet => BattleManager.Instance.playerInfo;

		static string Notice => NotifyInfo.Instance.TxtDescription.text;

		/// <summary>
		/// Opens the redeem panel, types the code and saves; 60 frames run so the result shows
		/// before the caller checks it.
		/// </summary>
		static void Redeem(string code)
		{
			Type("PanelRedeemCode.Show");
			Type("text inputCode " + code);
			Type("PanelRedeemCode.Save");
			Type("frames 60");
		}

		/// <summary>A row of the event's ranking-prize table: its medal or its ranks, then each reward it shows.</summary>
		static string PrizeRow(ItemRewardEvent row)
		{
			// A row shows either a medal image, named by its sprite, or a rank range as text.
			string rank = row.imgRaking.gameObject.activeSelf ? row.imgRaking.sprite.name : row.txtIndexRaking.text;
			// Only active reward slots count; each slot's txtReward text follows the rank, joined
			// by spaces, giving for example medal_gold 100 1.
			return string.Join(" ", row.itemReward.Where(s => s.activeSelf).Select(s => s.transform.Find("txtReward").GetComponent<Text>().text).Prepend(rank));
		}

		/// <summary>The names and scores a list shows, top first.</summary>
		static string[] Rows(UIListManager list)
		{
			// Inactive rows are skipped; each active row gives rank, name and score, such as 1
			// RoadKing 900.
			return list.list.Where(r => r.gameObject.activeSelf).Select(r => r.txtRankIndex.text + " " + r.txtName.text + " " + r.txtScore.text).ToArray();
		}

		[Fact]
		public void RedeemCodeGrantsItsRewardOnceAndRefusesUsedOrUnknownCodes()
		{
			Boot();
			int coin = Wallet.coin, gem = Wallet.gem;
			// Codes match regardless of case: welcome pays 1000 coins, so WELCOME is later refused
			// as used.
			Redeem("welcome");
			Assert.Equal(coin + 1000, (int)Wallet.coin);
			Redeem("GEMS10");
			Assert.Equal(gem + 10, (int)Wallet.gem);

			Redeem("WELCOME");
			Assert.Contains("already used code", Notice);
			Redeem("NOPE");
			Assert.Contains("invalid code", Notice);
			Assert.Equal(coin + 1000, (int)Wallet.coin);

			// Used codes are remembered across a restart, so GEMS10 is refused and gems stay at
			// +10.
			Restart();
			Redeem("GEMS10");
			Assert.Contains("already used code", Notice);
			Assert.Equal(gem + 10, (int)Wallet.gem);
		}

		[Fact]
		public void LeaderboardsRankTheSubmittedScoresOfAllPlayers()
		{
			PlayFabServerStandIn.AddPlayer("RoadKing", new Dictionary<string, int> { { "Highscore", 900 }, { "Networth", 5000 } });
			PlayFabServerStandIn.AddPlayer("Slowpoke", new Dictionary<string, int> { { "Highscore", 50 }, { "Networth", 50 } });
			Boot();
			// Once SetHighScore has run inside the engine, the server holds 300 as this player's
			// Highscore.
			Engine.Run(() => Wallet.SetHighScore(300));
			Type("PlayerInfo.AddCoin 100");
			Assert.Equal(300, PlayFabServerStandIn.GetStatistic(PlayFabServerStandIn.LoggedInPlayFabId, "Highscore"));

			Type("MainMenu.ButtonShowLeaderboard");
			Type("LeaderBoard.SwitchTab 0");
			// With tab 0 selected, the chat box text must not be on screen.
			Assert.DoesNotContain(LeaderBoard.s_Instance.chatboxText.text, Program.Screen());
			string me = PlayFabsControl.s_Instance.currentPlayer.Name;
			// 300 falls between RoadKing's 900 and Slowpoke's 50, so the player ranks second.
			Assert.Equal(new[] { "1 RoadKing 900", "2 " + me + " 300", "3 Slowpoke 50" }, Rows(LeaderBoard.s_Instance.tabContent[0].content));

			Type("PanelNetWorth.Show");
			PanelNetWorth networth = Object.FindObjectOfType<PanelNetWorth>();
			Assert.Equal(new[] { "1 RoadKing 5000", "2 " + me + " " + (int)Wallet.networth, "3 Slowpoke 50" }, Rows(networth.tabcontent.content));
		}

		[Fact]
		public void ProfileRenamesUploadsTheAvatarAndLinksFacebook()
		{
			Boot();
			string id = PlayFabServerStandIn.LoggedInPlayFabId;
			Type("PanelUserInfo.Show");
			// A two-letter name is refused with Cannot update, and the display name stays the
			// PlayFab id.
			Type("text inputUserName Al");
			Type("PanelUserInfo.Save");
			Assert.Contains("Cannot update", Notice);
			Assert.Equal(id, PlayFabServerStandIn.GetDisplayName(id));

			string picture = Path.Combine(Application.persistentDataPath, "me.png");
			// An 8 by 8 PNG serves as the picked image; after Save the avatar URL points to an
			// existing local file, and after restart the avatar is AVATAR_NEW_W wide.
			File.WriteAllBytes(picture, new Texture2D(8, 8).EncodeToPNG());
			Type("PanelUserInfo.Show");
			Type("text inputUserName Speedy");
			Type("PanelUserInfo.SelectAvatar");
			Type("AndroidPicker.PickImage " + picture);
			Type("PanelUserInfo.LoginFB");
			Type("PanelUserInfo.Save");
			Assert.Equal("Speedy", PlayFabServerStandIn.GetDisplayName(id));
			// CUSTOM_NAME_KEY set to 1 records that the player chose a name.
			Assert.Equal(1, PlayerPrefs.GetInt(PlayFabsControl.CUSTOM_NAME_KEY));
			Assert.True(File.Exists(new System.Uri(PlayFabServerStandIn.GetAvatarUrl(id)).LocalPath));
			Assert.NotNull(PlayFabServerStandIn.GetFacebookLink(id));

			Restart();
			Assert.Equal("Speedy", PlayFabsControl.s_Instance.currentPlayer.Name);
			Assert.Equal(PlayFabsControl.AVATAR_NEW_W, PlayFabsControl.s_Instance.currentPlayer.Avatar.width);
		}

		[Fact]
		public void BackupIsRestoredByLoadOnAFreshInstall()
		{
			Boot();
			Type("PanelUserInfo.Show");
			Type("PanelUserInfo.ConfirmLoadBackupData");
			Type("buttonConfirmYes.Click");
			// The gem and spin counts read after this first load are the baseline the restore is
			// checked against.
			int gem = Wallet.gem, spins = MysteryData.GetCountMystery();
			Redeem("GEMS10");
			Redeem("SPIN3");
			string cars = JsonUtility.ToJson(CarModel.carUpgradeInfoJson);
			Type("PanelUserInfo.Show");
			Type("PanelUserInfo.ConfirmBackup");
			Type("buttonConfirmYes.Click");
			Assert.Contains("backed up", Notice);

			// A fresh install deletes the save folder, so gems are back at the baseline until the
			// backup is loaded.
			Restart(true);
			Assert.Equal(gem, (int)Wallet.gem);
			Type("PanelUserInfo.Show");
			Type("PanelUserInfo.ConfirmLoadBackupData");
			Type("buttonConfirmYes.Click");
			Assert.Equal(gem + 10, (int)Wallet.gem);
			Assert.Equal(spins + 3, MysteryData.GetCountMystery());
			Assert.Equal(cars, JsonUtility.ToJson(CarModel.carUpgradeInfoJson));

			// The restored gems were saved locally, so a plain restart keeps gem + 10.
			Restart();
			Assert.Equal(gem + 10, (int)Wallet.gem);
		}

		[Fact]
		public void EventMissionReachedInPlayGivesAGiftThatOpensOnce()
		{
			Boot();
			Engine.Run(() =>
			{
				// 25 kills reach the first KillEnemy step; SaveDataLocal writes it so the restart
				// loads gotReward[0] as 1, a gift ready to open.
				EventController.s_Instance.SubmitMissionScore(MissionType.KillEnemy, 25);
				EventController.s_Instance.SaveDataLocal();
			});
			Restart();
			Assert.Equal(new[] { 1, 0, 0, 0, 0 }, EventController.s_MissionList[(int)MissionType.KillEnemy].gotReward);
			int coin = Wallet.coin;
			Type("PanelEvent.Show");
			Assert.Equal(new[] { "medal_gold 100 1", "medal_silver 60 2", "medal_bronze 40 5000", "4-10 20 3", "11-100 3000 2", "101-500 1500 2", "500+ 500" },
				Object.FindObjectsOfType<ItemRewardEvent>().Select(PrizeRow));
			Type("PanelEvent.SwitchTab 1");
			// Opening the gift twice pays 1000 coins once, as gotReward[0] goes from 1 to 2.
			Type("PanelEvent.OpenGift ItemLeaderBoard(Clone)#0");
			Type("frames 60");
			Type("PanelEvent.OpenGift ItemLeaderBoard(Clone)#0");
			Type("frames 60");
			Assert.Equal(coin + 1000, (int)Wallet.coin);
			Assert.Equal(2, EventController.s_MissionList[(int)MissionType.KillEnemy].gotReward[0]);
		}

		[Fact]
		public void EndOfEventRankingPrizeIsPaidOnceAfterTheEventCloses()
		{
			Boot();
			string me = PlayFabServerStandIn.LoggedInPlayFabId;
			PlayFabServerStandIn.AddPlayer("RoadKing", new Dictionary<string, int> { { "HalloweenEvent", 700 } });
			// RoadKing's 700 puts this player's 300 in second place, the silver row, which pays 60
			// gems.
			PlayFabServerStandIn.SetStatistic(me, "HalloweenEvent", 300);
			// Flag 1 marks the prize as due; paying it sets 2, so the second Show pays nothing.
			PlayFabServerStandIn.SetUserData(me, PlayFabsControl.EVENT_XMAS2017_REWARD, "1");
			// Setting the Christmas key to 0 on each reset closes the event for the restart.
			System.Action eventOver = () => PlayFabServerStandIn.SetTitleData(PlayFabsControl.EVENT_XMAS_KEY, "0");
			Engine.Resetting += eventOver;
			try { Restart(); } finally { Engine.Resetting -= eventOver; }

			int gem = Wallet.gem;
			Type("PanelEvent.Show");
			Assert.Equal(gem + 60, (int)Wallet.gem);
			Assert.Equal("2", PlayFabServerStandIn.GetUserData(me, PlayFabsControl.EVENT_XMAS2017_REWARD));
			Type("PanelEvent.ButtonDone");
			Type("PanelEvent.Show");
			Assert.Equal(gem + 60, (int)Wallet.gem);
		}

		[Fact]
		public void ChristmasPopupAndThemeFollowTheTitleData()
		{
			Boot();
			MainMenu menu = MainMenu.Instance;
			UIEventLoaded theme = Object.FindObjectOfType<UIEventLoaded>();
			// With the event on, the first boot shows the notice popup and the Christmas objects
			// and hides the normal ones.
			Assert.True(menu.panelEventNotice.gameObject.activeSelf);
			Assert.True(theme.lstObjectChristmas[0].activeSelf);
			Assert.False(theme.lstObjectNormalHide[0].activeSelf);
			Type("PanelEventNotice.ButtonGotoEventReward");
			Assert.True(menu.panelEvent.gameObject.activeSelf);
			Assert.False(menu.panelEventNotice.gameObject.activeSelf);

			// The popup shows only at the first start; the next start leaves it hidden.
			Restart();
			Assert.False(MainMenu.Instance.panelEventNotice.gameObject.activeSelf);

			System.Action eventOver = () => PlayFabServerStandIn.SetTitleData(PlayFabsControl.EVENT_XMAS_KEY, "0");
			Engine.Resetting += eventOver;
			try { Restart(); } finally { Engine.Resetting -= eventOver; }
			theme = Object.FindObjectOfType<UIEventLoaded>();
			Assert.False(theme.lstObjectChristmas[0].activeSelf);
			Assert.True(theme.lstObjectNormalHide[0].activeSelf);
		}

		[Fact]
		public void GameServicesSignInAtStartKeysTheCloudBackup()
		{
			Boot();
			// Sign-in happens at start as player@localhost; ActionLogin then hides the login panel
			// and the player stays signed in.
			Assert.True(GameServiceController.instance.isLogin);
			Assert.Equal("player@localhost", GameServiceController.instance.IDUserLocal);
			Type("MainMenu.ActionLogin");
			Assert.False(MainMenu.Instance.Panel_Login.activeSelf);
			Assert.True(GameServiceController.instance.isLogin);

			Type("PanelUserInfo.Show");
			Type("PanelUserInfo.Save");
			// Saving the profile writes the signed-in id into the Firebase database file under the
			// server state path.
			Assert.Contains("\"player@localhost\"", File.ReadAllText(Path.Combine(Engine.ServerStatePath, "firebase-database.json")));
		}
	}
}
