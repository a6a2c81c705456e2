/*
 * Drives the world boss feature end to end against the game's Firebase "BOSS" tree. Each test
 * boots the game and calls Type with steps that are either a Class.Method name or a "frames N"
 * count. Tests then assert on panel text, on player energy, gems and coins, and on values read
 * back from the database. Some tests seed database nodes before Boot and others after it, and each
 * expects the panel to reflect what was there when it loaded. The numbers asserted assume a boss
 * at 95000 of 100000 health and a player named Rival with 5000 damage.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Database;
using Start;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class WorldBossTests : GameTest
	{
		static PlayerInfo Player => BattleManager.Instance.playerInfo;

		static WorldBossController Controller => WorldBossController.s_Instance;

		static WorldBossPanel Panel => MainMenu.Instance.worldBossPanel;

		/// <summary>
		/// Every boss read and write in these tests goes to the first boss's node, except where a
		/// test switches the current boss.
		/// </summary>
		static DatabaseReference Boss => FirebaseDatabase.DefaultInstance.RootReference.Child("BOSS/Boss1");

		/// <summary>
		/// A panel must be open before most other steps; the 60 frames give its load time to
		/// finish.
		/// </summary>
		static void OpenPanel()
		{
			Type("WorldBossPanel.ButtonShowPanelBoss");
			Type("frames 60");
		}

		/// <summary>From the open panel into the fight, past the tutorial and the boss's entry (its animation's last event).</summary>
		static void Fight()
		{
			Type("MainMenu.ButtonPlayWorldBoss");
			Type("CarShowMainMenu.EventEndHideCar");
			Type("InGameManager.HideTutorialPlay");
			Type("CinematicBossWarning.InitBoss");
			Type("CinematicBossWarning.TriggerHide");
			// The 90 frames have to pass before the boss's animation is stopped; firing its last
			// event directly is what lets the fight begin.
			Type("frames 90");
			Type("BossTank.StopAnimation");
		}

		/// <summary>
		/// Blocks on the read through Result and unboxes to long, so the node must hold an integer
		/// or the cast fails.
		/// </summary>
		static long Stored(string path)
		{
			return (long)Boss.Child(path).GetValueAsync().Result.Value;
		}

		/// <summary>
		/// Builds each row as the name, a space and the percent text, such as "Zed 20.00%", in
		/// child order.
		/// </summary>
		static string[] Rows(GameObject group)
		{
			return group.GetComponentsInChildren<WBLeaderBoardItem>().Select(i => i.playerName.text + " " + i.percentDealed.text).ToArray();
		}

		[Fact]
		public void PanelShowsTheBossAndItsHealthOnceSignedIn()
		{
			Boot();
			// Signed out, the button only shows the notice and the panel stays closed.
			Plugin.GameServiceController.instance.isLogin = false;
			Type("WorldBossPanel.ButtonShowPanelBoss");
			Assert.Equal("Please login game services and try again!", NotifyInfo.Instance.TxtDescription.text);
			Assert.False(Panel.gameObject.activeSelf);

			Plugin.GameServiceController.instance.isLogin = true;
			OpenPanel();
			Assert.True(Panel.mainPanel.activeInHierarchy);
			Assert.Equal("Tank", Panel.bossInfo.bossName.text);
			Assert.Equal("95000/100000", Panel.bossInfo.heal.text);
			Assert.Equal("95%", Panel.bossInfo.hpPercent.text);
			Assert.True(MainMenu.Instance.buttonWorldBoss.gameObject.activeSelf);
		}

		[Fact]
		public void EnergyIsSpentPerFightAndBoughtWithAVideoOrGems()
		{
			Boot();
			OpenPanel();
			// One fight spends one energy, 5 to 4, and the spent value is also written to
			// ObscuredPrefs.
			Type("MainMenu.ButtonPlayWorldBoss");
			Assert.Equal(4, (int)Player.energy);
			Assert.Equal(4, ObscuredPrefs.GetInt("Energy"));
			Assert.True(BattleManager.Instance.WorldBoss);

			OpenPanel();
			Type("WorldBossPanel.ButtonAddEnergy");
			Type("WBPopupEnergy.ButtonShowVideoAdsEnergy");
			Assert.Equal(5, (int)Player.energy);

			// From 5, spending 3 leaves 2; the first purchase fails for lack of gems and leaves
			// energy unchanged, then 20 more gems buy it back up to 5 with 5 gems left.
			Player.SubEnergy(3);
			Type("WBPopupEnergy.ButtonPurchaseEnergy");
			Assert.True(UITopPlayerInfo.s_Instance.panelNotEnoughGem.activeSelf);
			Assert.Equal(2, (int)Player.energy);
			Player.AddGem(20);
			Type("WBPopupEnergy.ButtonPurchaseEnergy");
			Assert.Equal(5, ObscuredPrefs.GetInt("Energy"));
			Assert.Equal(5, (int)Player.gem);
		}

		[Fact]
		public void EnergyComesBackOnePerTenMinutesUpToFive()
		{
			Boot();
			// Energy 2 with a last time 25 minutes back gains two whole ten-minute ticks, giving
			// 4. Two hours back would give 12 ticks, but energy stops at 5.
			Player.SubEnergy(3);
			PlayerPrefs.SetString("lastlocaltime", DateTime.Now.AddMinutes(-25).ToString());
			PlayerPrefs.SetString("lastservertime", DateTime.Now.AddMinutes(-25).ToString());
			OpenPanel();
			Assert.Equal(4, (int)Player.energy);

			PlayerPrefs.SetString("lastlocaltime", DateTime.Now.AddHours(-2).ToString());
			PlayerPrefs.SetString("lastservertime", DateTime.Now.AddHours(-2).ToString());
			OpenPanel();
			Assert.Equal(5, (int)Player.energy);
		}

		[Fact]
		public void WithoutEnergyThereIsNoFightButTheEnergyOffer()
		{
			Boot();
			OpenPanel();
			// At zero energy the play button opens the energy popup instead, showing its
			// not-enough text and a price of 25 gems.
			Player.SubEnergy(5);
			Type("MainMenu.ButtonPlayWorldBoss");
			Assert.False(BattleManager.Instance.WorldBoss);
			Assert.True(Panel.popupEnergy.gameObject.activeSelf);
			Assert.True(Panel.popupEnergy.txtNotEnough.gameObject.activeSelf);
			Assert.Equal("25", Panel.popupEnergy.txtGem.text);
		}

		[Fact]
		public void FightHitsTheBossAndSubmitsTheDamageDealt()
		{
			Boot();
			OpenPanel();
			Fight();
			// Only the first of the five boss objects is shown for this boss.
			Assert.Equal(new[] { true, false, false, false, false }, InGameManager.Instance.cinematicWarning.objBosses.Select(b => b.activeSelf));
			Type("frames 450");
			Assert.True(GameOver.Instance.gameObject.activeInHierarchy);
			int dealt = BattleManager.Instance.CountDamageWorldBoss;
			Assert.True(dealt > 0);
			Assert.True(Controller.boss.GetComponentInChildren<HealthBar>().GetPercent() < 0.95f);
			// The server health falls by exactly the damage counted in battle, and that same
			// amount is stored as the player's total.
			Assert.Equal(95000 - dealt, Stored("currentHeal"));
			Assert.Equal(dealt, Stored("LISTUSERS/player@localhost/totalDamageDealed"));

			Type("GameOver.BtnDone");
			OpenPanel();
			Assert.Equal((95000 - dealt) + "/100000", Panel.bossInfo.heal.text);
			// The leaderboard then holds two entries, the player and Rival.
			Assert.Equal(2, Controller.GetLeaderBoardList().Count);
		}

		[Fact]
		public void KillingTheBossRecordsTheLastHitAndTheRankRewardIsClaimedOnce()
		{
			// Written before Boot, so the boss loads with only 300 health and dies within the 300
			// frames.
			Boss.Child("currentHeal").SetValueAsync(300);
			Boot();
			// Six booster types at 2 each start the total at 12, which the claim below raises by 2
			// plus 1.
			foreach (BoosterType booster in new[] { BoosterType.Shield, BoosterType.X2Stats, BoosterType.SuperWeapon, BoosterType.X2Drones, BoosterType.RecoverFullHP, BoosterType.MultiphyPoint })
				DataManager.s_Instance.SetAmountBooster(booster, 2);
			OpenPanel();
			Fight();
			Type("frames 300");
			Assert.True(Stored("LASTHIT/player@localhost/TIME") > 0);
			Assert.True(Stored("currentHeal") <= 0);

			Type("GameOver.BtnDone");
			OpenPanel();
			Assert.True(Panel.btnClaim.activeSelf);
			int gem = Player.gem, coin = Player.coin;
			// Second to the Rival's 5000 damage, and the last hit.
			Type("WorldBossPanel.ButtonClaim");
			Assert.Equal(gem + 40 + 20, (int)Player.gem);
			Assert.Equal(coin + 4000 + 2000, (int)Player.coin);
			Assert.Equal(12 + 2 + 1, Enumerable.Range(0, 6).Sum(b => (int)DataManager.s_Instance.GetAmountBooster((BoosterType)b)));
			Assert.False(Panel.btnClaim.activeSelf);

			// A second opening must not offer the claim again, since isRewardBoss is now true on
			// the server.
			OpenPanel();
			Assert.False(Panel.btnClaim.activeSelf);
			Assert.Equal(true, Boss.Child("LISTUSERS/player@localhost/isRewardBoss").GetValueAsync().Result.Value);
		}

		[Fact]
		public void WhenTheNextBossComesTheLastBossRankRewardIsClaimedOnce()
		{
			Boot();
			OpenPanel();
			Fight();
			Type("frames 450");
			Type("GameOver.BtnDone");
			// Pointing currentBoss at 1 and writing Boss2 makes the restarted game load a new
			// boss, so the first boss's rank reward becomes claimable.
			FirebaseDatabase.DefaultInstance.RootReference.Child("BOSS/BOSS_DATA/currentBoss").SetValueAsync(1);
			FirebaseDatabase.DefaultInstance.RootReference.Child("BOSS/Boss2").SetRawJsonValueAsync("{\"name\":\"Mech\",\"totalHeal\":100000,\"currentHeal\":100000,\"damage\":20}");
			Restart();
			OpenPanel();
			OpenPanel();
			Assert.True(Panel.btnClaim.activeSelf);
			int gem = Player.gem, coin = Player.coin;
			// Second to the Rival's 5000 damage, however often the panel was opened.
			Type("WorldBossPanel.ButtonClaim");
			// Only the rank reward is paid here: the first boss was not killed, so there is no
			// last-hit share.
			Assert.Equal(gem + 40, (int)Player.gem);
			Assert.Equal(coin + 4000, (int)Player.coin);
			Assert.Equal(true, Boss.Child("LISTUSERS/player@localhost/isRewardBoss").GetValueAsync().Result.Value);

			OpenPanel();
			Assert.False(Panel.btnClaim.activeSelf);
		}

		[Fact]
		public void LeaderboardListsPlayersByDamage()
		{
			Boot();
			// Zed has 20000 damage, so it is listed above Rival at 5000.
			Boss.Child("LISTUSERS/zed").SetRawJsonValueAsync("{\"id\":\"zed\",\"name\":\"Zed\",\"totalDamageDealed\":20000,\"totalPercentDamagedDealed\":0.2}");
			OpenPanel();
			Type("WorldBossPanel.ShowLeaderboard");
			// The leaderboard view replaces the boss info, so its health text is off screen.
			Assert.DoesNotContain(Panel.bossInfo.heal.text, Program.Screen());
			Assert.Equal(new[] { "Zed 20.00%", "Rival 5.00%" }, Rows(Panel.leaderboardPanel.GetComponent<WBLeaderBoardPanel>().leaderBoardGroup));

			// After the reload, Zed is deleted, so the panel's own group shows Rival alone.
			Type("WorldBossController.ReloadData");
			Boss.Child("LISTUSERS/zed").SetValueAsync(null);
			OpenPanel();
			Assert.Equal(new[] { "Rival 5.00%" }, Rows(Panel.leaderBoardGroup));
		}

		[Fact]
		public void TheRowsAroundThePlayerShowTheirAvatars()
		{
			// A 4 by 4 PNG in the temp folder serves as Rival's avatar through a file URI.
			string avatar = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".png");
			System.IO.File.WriteAllBytes(avatar, new Texture2D(4, 4).EncodeToPNG());
			Boss.Child("LISTUSERS/rival/avatarUrl").SetValueAsync(new Uri(avatar).AbsoluteUri);
			// With 1000 damage the player ranks below Rival, so Rival appears among the rows
			// around the player.
			Boss.Child("LISTUSERS/player@localhost").SetRawJsonValueAsync("{\"id\":\"player@localhost\",\"name\":\"Me\",\"totalDamageDealed\":1000,\"totalPercentDamagedDealed\":0.01}");
			Boot();
			OpenPanel();
			Type("WorldBossPanel.ShowLeaderboard");
			WBLeaderBoardItem rival = Panel.leaderboardPanel.GetComponent<WBLeaderBoardPanel>().listLeaderboardAround.Single(i => i.playerName.text == "Rival");
			Assert.NotSame(rival.defaultUserIcon, rival.avatar.texture);
		}

		[Fact]
		public void TheBossCountdownPassesThroughMinuteZero()
		{
			// The close time is stored as epoch milliseconds, shifted back eight hours plus one
			// hour and 30 seconds ahead. The countdown is expected to read one hour, with minutes
			// at zero.
			DateTime close = DateTime.Now.AddHours(-8).AddHours(1).AddSeconds(30);
			FirebaseDatabase.DefaultInstance.RootReference.Child("BOSS/BOSS_DATA/closeTimeBoss").SetValueAsync(((long)(close - new DateTime(1970, 1, 1)).TotalMilliseconds).ToString());
			Boot();
			OpenPanel();
			Assert.StartsWith("01 : 00 : ", Panel.timeBoss.text.text);
		}

		[Fact]
		public void ABossThatCannotBeReadEndsTheLoadingWithAnError()
		{
			Boot();
			// Deleting the boss node after Boot makes the panel's next load fail and show the
			// error notice.
			Boss.SetValueAsync(null);
			OpenPanel();
			Assert.Equal("Load data error, Please try again!", NotifyInfo.Instance.TxtDescription.text);
		}
	}
}
