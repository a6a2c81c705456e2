/*
 * Checks the daily streak, lucky wheel, lotto, achievements, experience and card collection by
 * driving them with typed commands, then calls Restart to confirm that each result is reloaded
 * from saved data. Wallet and Achievement read live values. Belongings joins every balance a wheel
 * gift can change into one string, so any gift shows up as a difference. StreakStarted rewrites
 * the saved daily keys so the streak looks as if it began some days ago, which runs the date logic
 * without moving the clock.
 */
using System;
using System.Globalization;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using PlayFab;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

namespace Game.Tests
{
	public class RewardsTests : GameTest
	{
		static PlayerInfo Wallet => BattleManager.Instance.playerInfo;

		static AchievementObject Achievement(AchievementCategory category) => AchievementControl.instance.GetAchievementObject(category);

		/// <summary>
		/// Uses FindObjectsOfTypeAll, which also returns inactive objects; First throws if there is
		/// no match.
		/// </summary>
		static T FindObject<T>() where T : Component => Resources.FindObjectsOfTypeAll<T>().First();

		/// <summary>Two strokes on each of the four spots, as a finger drawn over the ticket twice.</summary>
		static void ScratchTicket()
		{
			// i / 2 maps i = 0..7 to spots 0,0,1,1,2,2,3,3.
			for (int i = 0; i < 8; i++)
				Type("lottoNumber" + i / 2 + ".Scratch");
		}

		/// <summary>The achievement list's rows, in the list's order.</summary>
		static AchievementGroupItem[] AchievementItems() => Resources.FindObjectsOfTypeAll<AchievementGroupItem>().Where(i => i.name.EndsWith("(Clone)")).ToArray();

		/// <summary>What a wheel gift can add to: coins, gems, gas, boosts, magnets, x2 scores and car colours.</summary>
		static string Belongings()
		{
			// The field order is fixed, so two snapshots can be compared as plain strings. Car
			// colours are counted by how many are unlocked, not listed one by one.
			return string.Join("/", Wallet.coin, Wallet.gem, Wallet.key, ObscuredPrefs.GetInt(MysteryData.KEY_COUNT_BOOST),
				ObscuredPrefs.GetInt(MysteryData.KEY_COUNT_Magnet), ObscuredPrefs.GetInt(MysteryData.KEY_COUNT_Mulfactor), CarModel.s_CarColorUnlock.Count(u => u));
		}

		/// <summary>Moves the streak back as the device clock moving on would: the first day was <paramref name="days"/> days ago.</summary>
		static void StreakStarted(int days, params int[] claimed)
		{
			// Both dates are written in the invariant culture, so the stored text is the same
			// under every device language.
			PlayerPrefs.SetString(TimeDailyRuntime.KEY_TIME_ON_INIT, DateTime.Today.AddDays(-days).ToString(CultureInfo.InvariantCulture));
			PlayerPrefs.SetString(TimeDailyRuntime.KEY_DAY_NEXT, DateTime.Today.ToString(CultureInfo.InvariantCulture));
			// Every slot up to MAX_DAY is rewritten, with listed days set to 1 and all others to
			// 0, so claims from earlier in a test are cleared.
			for (int i = 0; i < TimeDailyRuntime.MAX_DAY; i++)
				PlayerPrefs.SetInt(TimeDailyRuntime.KEY_DAY_REWARD + i, claimed.Contains(i) ? 1 : 0);
		}

		[Fact]
		public void DailyRewardIsClaimedOncePerDayAndKeptAfterRestart()
		{
			Boot();
			// The badge is the button's first child; it stays on while today's reward is
			// unclaimed.
			GameObject badge = CheckStarNotification.instance.buttonDaily.transform.GetChild(0).gameObject;
			Assert.True(badge.activeSelf);
			// The first open claims day 0 (100 to 200 coins). The second open below pays nothing
			// more.
			Type("MainMenu.ButtonDaily");
			Assert.Equal(200, (int)Wallet.coin);
			Assert.True(TimeDailyRuntime.instance.GetDayReward(0));
			Assert.True(PanelTimeSpanDaily.instance.lstChecked[0].activeSelf);
			Type("MainMenu.ButtonDaily");
			Assert.Equal(200, (int)Wallet.coin);
			Assert.False(badge.activeSelf);
			Type("PanelTimeSpanDaily.ButtonBack");
			Type("daily.Deactive");
			Assert.False(MainMenu.Instance.daily.activeSelf);

			Restart();
			// After restart the frames give the daily check time to run. The claim, the hidden
			// badge and an achievement count of 1 all come from saved data.
			Type("frames 31");
			Assert.Equal(200, (int)Wallet.coin);
			Assert.True(TimeDailyRuntime.instance.GetDayReward(0));
			Assert.False(CheckStarNotification.instance.buttonDaily.transform.GetChild(0).gameObject.activeSelf);
			Assert.Equal(1, Achievement(AchievementCategory.RewardDailyDay).valueCheck);
		}

		[Fact]
		public void DailyStreakGoesOnAfterTheDeviceLanguageChanges()
		{
			Boot();
			Type("MainMenu.ButtonDaily");
			// The streak is moved back one day with day 0 claimed. The claim made under de-DE
			// still pays day 1's 200 coins (200 to 400).
			StreakStarted(1, 0);
			TypeInCulture("de-DE", "frames 31");
			Assert.Equal(400, (int)Wallet.coin);
			Assert.True(TimeDailyRuntime.instance.GetDayReward(1));
		}

		[Fact]
		public void DailyStreakRollsOverPaysGemsFromDaySixAndRestartsAfterAGap()
		{
			Boot();
			Type("MainMenu.ButtonDaily");
			StreakStarted(1, 0);
			Type("frames 31");
			Assert.Equal(400, (int)Wallet.coin);
			Assert.True(TimeDailyRuntime.instance.GetDayReward(1));
			Assert.Equal(2, Achievement(AchievementCategory.RewardDailyDay).valueCheck);

			// A start six days ago with days 0 to 5 claimed makes today index 6, which pays 2 gems
			// instead of coins.
			StreakStarted(6, 0, 1, 2, 3, 4, 5);
			Type("frames 31");
			Assert.Equal(2, (int)Wallet.gem);

			// A start three days ago with only day 0 claimed leaves a gap. The streak restarts:
			// day 0 pays 100 again (400 to 500), day 1 is cleared and the start date becomes
			// today.
			StreakStarted(3, 0);
			Type("frames 31");
			Assert.Equal(500, (int)Wallet.coin);
			Assert.True(TimeDailyRuntime.instance.GetDayReward(0));
			Assert.False(TimeDailyRuntime.instance.GetDayReward(1));
			Assert.Equal(DateTime.Today, TimeDailyRuntime.instance.GetDataDateTime(TimeDailyRuntime.KEY_TIME_ON_INIT));
		}

		[Fact]
		public void LuckyWheelSpendsAFreeSpinAndGrantsAGiftKeptAfterRestart()
		{
			// One free spin is saved before Boot so the wheel spends it instead of gems.
			ObscuredPrefs.SetInt(MysteryData.KEY_COUNT_MYSTERY, 1);
			Boot();
			string before = Belongings();
			Type("MainMenu.ButtonMystery");
			Type("LuckyRotate.ButtonRotateLucky");
			// 220 frames let the wheel finish before the gift and the returned button are checked.
			Type("frames 220");
			Assert.Equal(0, MysteryData.GetCountMystery());
			Assert.Equal(1, Achievement(AchievementCategory.DiceTurn).valueCheck);
			Assert.True(Achievement(AchievementCategory.DiceTurn).isReward);
			Assert.True(FindObject<LuckyRotate>().btnRotate.activeSelf);
			string won = Belongings();
			Assert.NotEqual(before, won);
			Type("LuckyRotate.ButtonBackMenu");
			Type("mystery.Deactive");
			Assert.False(MainMenu.Instance.mystery.activeSelf);

			Restart();
			Assert.Equal(0, MysteryData.GetCountMystery());
			Assert.Equal(won, Belongings());
		}

		[Fact]
		public void LuckyWheelCostsTwoGemsWithoutAFreeSpinAndNeedsThem()
		{
			// One gem is below the spin price of two, so the first press only shows the notice.
			ObscuredPrefs.SetInt(Profile.KEY_GEM, 1);
			Boot();
			Type("MainMenu.ButtonMystery");
			Type("LuckyRotate.ButtonRotateLucky");
			Assert.True(UITopPlayerInfo.s_Instance.panelNotEnoughGem.activeSelf);
			Assert.True(FindObject<LuckyRotate>().btnRotate.activeSelf);
			Assert.Equal(0, Achievement(AchievementCategory.DiceTurn).valueCheck);

			// 1 + 2 = 3 gems; one spin costs 2 and leaves 1.
			Engine.Run(() => Wallet.AddGem(2));
			Type("LuckyRotate.ButtonRotateLucky");
			Assert.Equal(1, (int)Wallet.gem);
			// The rotate button hides while the wheel turns and comes back once it stops. The
			// free-spin count stays 0 because gems paid for the spin.
			Assert.False(FindObject<LuckyRotate>().btnRotate.activeSelf);
			Type("frames 220");
			Assert.True(FindObject<LuckyRotate>().btnRotate.activeSelf);
			Assert.Equal(0, MysteryData.GetCountMystery());
		}

		[Fact]
		public void LottoFreeTicketIsScratchedAndTheCountKeptAfterRestart()
		{
			Boot();
			Type("PanelLotto.Show");
			PanelLotto lotto = FindObject<PanelLotto>();
			// The weekly number is shown as four text digits joined in order.
			Assert.Equal("8941", string.Concat(lotto.luckyNumber.Select(t => t.text)));
			Assert.True(lotto.tutorial.activeSelf);
			Type("PanelLotto.FreeLottoTicket");
			ScratchTicket();
			// Scratching all four spots ends the ticket: the More button appears, the tutorial
			// hides and the menu count reads 1.
			Assert.True(lotto.buttonMore.activeSelf);
			Assert.False(lotto.tutorial.activeSelf);
			Assert.Equal("1", MainMenu.Instance.textLottoCount.text);
			Assert.Equal(1, Achievement(AchievementCategory.LottoPlay).valueCheck);

			Restart();
			// The free ticket count and the hidden tutorial both survive restart.
			Assert.Equal(1, PanelLotto.GetFreeTicketCount());
			Type("PanelLotto.Show");
			Assert.False(FindObject<PanelLotto>().tutorial.activeSelf);
			Assert.True(FindObject<PanelLotto>().buttonFree.activeSelf);
		}

		[Fact]
		public void LottoPaysARunOfTheWeeklyNumberAndChargesCoinsForATicket()
		{
			// Seeding with 3 and drawing four digits predicts the ticket that FreeLottoTicket
			// draws after the same seed.
			UnityEngine.Random.InitState(3);
			string ticket = string.Concat(Enumerable.Range(0, 4).Select(i => UnityEngine.Random.Range(0, 10)));
			// The weekly number is one leading digit followed by the ticket's first three digits.
			// For example, ticket 5270 gives 0527, so the two share the run 527.
			PlayFabServerStandIn.SetTitleData(PlayFabsControl.LOTTONUMBER_KEY, (ticket[0] == '0' ? "1" : "0") + ticket.Substring(0, 3));
			// 50 coins is too few for a bought ticket.
			ObscuredPrefs.SetInt(Profile.KEY_COIN, 50);
			Boot();
			Type("PanelLotto.Show");
			PanelLotto lotto = FindObject<PanelLotto>();
			Type("PanelLotto.BuyLottoTicket");
			Assert.True(UITopPlayerInfo.s_Instance.panelNotEnoughCoin.activeSelf);
			Assert.False(lotto.imageTicket.activeSelf);

			UnityEngine.Random.InitState(3);
			Type("PanelLotto.FreeLottoTicket");
			Assert.Equal(ticket, string.Concat(lotto.lottoNumber.Select(n => n.number.text)));
			ScratchTicket();
			// The matched run pays 5000 (50 to 5050).
			Assert.Equal(5050, (int)Wallet.coin);

			Type("PanelLotto.BuyLottoTicket");
			// A bought ticket costs 100 coins (5050 to 4950) and leaves the free count at 1.
			Assert.Equal(4950, (int)Wallet.coin);
			Assert.Equal(1, PanelLotto.GetFreeTicketCount());
		}

		[Fact]
		public void AchievementTierIsClaimedForGemsAndKeptAfterRestart()
		{
			Boot();
			Restart();
			Type("PanelLotto.Show");
			Type("PanelLotto.FreeLottoTicket");
			Type("PanelLotto.Hide");
			Type("MainMenu.ButtonAchievement");
			// Rows follow category order, so the category value indexes its row.
			int item = (int)AchievementCategory.LottoPlay;
			Assert.True(AchievementItems()[item].btnReward.interactable);
			Type("itemAchievement(Clone)#" + item + ".ButtonRewardAchievement");
			// The first LottoPlay tier pays 2 gems and disables the row's reward button.
			Assert.Equal(2, (int)Wallet.gem);
			Assert.Equal(1, Achievement(AchievementCategory.LottoPlay).NumRewardedStarMax);
			Assert.False(AchievementItems()[item].btnReward.interactable);
			Type("PanelAchievement.ButtonAchievement");
			IAchievement[] reported = null;
			// The callback fills reported; the frame lets it run before the percentage is read.
			Social.LoadAchievements(list => reported = list);
			Type("frames 1");
			Assert.Equal(30, reported.Single(a => a.id == "achievement_LottoPlay").percentCompleted);
			Type("PanelAchievement.ButtonBack");
			Type("panelAchievement.Deactive");
			Assert.False(MainMenu.Instance.panelAchievement.gameObject.activeSelf);

			Restart();
			Assert.Equal(2, (int)Wallet.gem);
			// After restart the tier index is 1 and progress is 0, so claiming used up the
			// progress.
			Assert.Equal(1, Achievement(AchievementCategory.LottoPlay).indexRewardCurrent);
			Assert.Equal(0, Achievement(AchievementCategory.LottoPlay).valueCheck);
		}

		[Fact]
		public void AchievementTiersCarryProgressAndCompletedOnesHide()
		{
			Boot();
			Type("AchievementControl.ReportValueAchievement DiceTurn 12 true");
			Type("AchievementControl.RewardAchievement DiceTurn true");
			// Reporting 12 and claiming once leaves 11, so the first tier took 1 and the row can
			// still be claimed.
			Assert.Equal(11, Achievement(AchievementCategory.DiceTurn).valueCheck);
			Assert.True(Achievement(AchievementCategory.DiceTurn).isReward);
			Type("AchievementControl.RewardAchievement DiceTurn true");
			// The second claim takes 10 more and leaves 1. Both claims together pay 7 gems.
			Assert.Equal(1, Achievement(AchievementCategory.DiceTurn).valueCheck);
			Assert.False(Achievement(AchievementCategory.DiceTurn).isReward);
			Assert.Equal(7, (int)Wallet.gem);
			Type("AchievementControl.ReportValueAchievement DiceTurn 100 true");
			Type("AchievementControl.RewardAchievement DiceTurn true");
			// After 100 more, claiming finishes the last tier (7 to 17 gems). A further claim pays
			// nothing.
			Assert.True(Achievement(AchievementCategory.DiceTurn).isDone);
			Assert.Equal(17, (int)Wallet.gem);
			Type("AchievementControl.RewardAchievement DiceTurn true");
			Assert.Equal(17, (int)Wallet.gem);

			Type("MainMenu.ButtonAchievement");
			Type("PanelAchievement.SwitchHide true");
			int item = (int)AchievementCategory.DiceTurn;
			// Hide-completed hides only the finished DiceTurn row; the next row stays visible.
			Assert.False(AchievementItems()[item].gameObject.activeSelf);
			Assert.True(AchievementItems()[item + 1].gameObject.activeSelf);

			Restart();
			Type("MainMenu.ButtonAchievement");
			// The toggle is saved, since it is still on after restart.
			Assert.True(FindObject<PanelAchievement>().hideCompleted.isOn);
			Assert.False(AchievementItems()[item].gameObject.activeSelf);
			Type("PanelAchievement.SwitchHide false");
			Assert.True(AchievementItems()[item].gameObject.activeSelf);
		}

		[Fact]
		public void ExperienceRewardsAddUpAndAreKept()
		{
			Boot();
			// Missions 401 and 402 together give 3000 experience once the frames have run.
			Type("EventController.RewardNotice Mission 401");
			Type("EventController.RewardNotice Mission 402");
			Type("frames 61");
			Assert.Equal(3000, (int)Wallet.experience);

			Restart();
			Assert.Equal(3000, (int)Wallet.experience);
		}

		[Fact]
		public void CardIsGrantedFlippedAndShownAndKeptAfterRestart()
		{
			Boot();
			ButtonCardCollection button = FindObject<ButtonCardCollection>();
			Assert.False(button.star.activeSelf);
			Type("EventController.GiftCard 1 2");
			Assert.True(button.star.activeSelf);
			Type("PanelCard.Show");
			PanelCard panel = FindObject<PanelCard>();
			Assert.Equal("01/32", panel.textCounter.text);
			// Gift 1 2 is looked up at listCard index 8 + 2 = 10; it is unlocked and shows side 1.
			Card card = panel.listCard[8 + 2];
			Assert.False(card.isLock);
			Assert.Equal(1, card.side);
			// Switching a card other than the granted one leaves the flipped count at 0.
			Type("listCard0.SwitchSide");
			Assert.Equal(0, CardHandle.s_Instance.flipedAmount);
			Type("listCard0(Clone)#9.SwitchSide");
			Assert.True(card.isFliped);
			Type("listCard0(Clone)#9.SwitchSide");
			// The first switch turns the card over; the second completes the flip, raising the
			// count to 1 and clearing the collection star.
			Assert.Equal(1, CardHandle.s_Instance.flipedAmount);
			Assert.False(button.star.activeSelf);
			Type("PanelCard.ShowCardDetail listCard0(Clone)#9");
			Assert.True(panel.panelCardDetail.activeSelf);
			// The detail shows the car image for the gift's second number and the background for
			// its first.
			Assert.Equal("card_car_2", panel.cardDetail.cardImage[2].image.sprite.name);
			Assert.Equal("card_bg_1", panel.cardDetail.cardImage[1].image.sprite.name);
			Type("PanelCard.HideCardDetail");
			Assert.False(panel.panelCardDetail.activeSelf);
			Type("PanelCard.Hide");

			Restart();
			// The unlocked and flipped counts are both reloaded as 1.
			Assert.Equal(1, CardHandle.s_Instance.unlockedAmount);
			Assert.Equal(1, CardHandle.s_Instance.flipedAmount);
			Assert.False(FindObject<ButtonCardCollection>().star.activeSelf);
		}
	}
}
