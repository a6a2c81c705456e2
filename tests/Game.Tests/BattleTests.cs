/*
 * Drives the battle as a player would and checks the outcome. Each test seeds stored values with
 * ObscuredPrefs or PlayerPrefs, enters the run, sends text commands through Type (a target and
 * method, or pointer, key, pause and frame commands) and asserts on game objects, saved values,
 * pool counts and PlayFabServerStandIn statistics. Seeds are mostly written before the run starts
 * so that it loads them. Waits go through RunUntil, which fails the test when its condition is not
 * met within the frame limit. StartRun builds on EnterRun; Play and ReviveIfDead keep a run going;
 * SpawnBoss and RivalDrivesIn set up bosses and rivals.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using PlayFab;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class BattleTests : GameTest
	{
		/// <summary>
		/// These are expression-bodied, so every use reads whichever singleton instance is current
		/// at that moment rather than one captured earlier.
		/// </summary>
		static PlayerController Player => PlayerController.Instance;
		static PlayerInfo Info => BattleManager.Instance.playerInfo;

		/// <summary>From the menu into the battle: play, and the car show's end loads the run.</summary>
		static void EnterRun()
		{
			Boot();
			Type("MainMenu.ButtonPlay");
			// The scene assert right after shows that this typed end event has switched the scene
			// to InGame by the time the command returns.
			Type("CarShowMainMenu.EventEndHideCar");
			Assert.Equal("InGame", SceneManager.GetActiveScene().name);
		}

		/// <summary>Into the battle and past the tutorial: the run is on.</summary>
		static void StartRun()
		{
			EnterRun();
			Type("Tutorial.ButtonSkip");
			// Skip alone only sets the tutorial animator's Skip trigger, as the first test checks;
			// play begins with this hide step.
			Type("InGameManager.HideTutorialPlay");
		}

		static int Active(PoolObject id)
		{
			PoolObjectList pool = PoolManager.Instance.GetListObjectById(id);
			// Only the first pool.amount entries of the list are counted, so any entries past
			// amount are ignored even when they are active.
			return pool.list.Take(pool.amount).Count(o => o.activeInHierarchy);
		}

		static int ScreenX(float x)
		{
			// Maps a world x to a pixel on a 720-wide screen: x 0 gives 360, 2.8125 gives 720 and
			// -2.8125 gives 0. The result is rounded to the nearest pixel.
			return Mathf.RoundToInt((x / 2.8125f + 1f) / 2f * 720f);
		}

		/// <summary>
		/// Plays as a player does: holds the car's fire and steers it under the nearest car ahead, a step every
		/// command, until the condition holds or the steps run out.
		/// </summary>
		static void Play(System.Func<bool> condition, int steps)
		{
			// The car moves by how far the pointer moves, as the second test shows. Pressing at
			// the car's own screen x therefore makes each later move bring the car to the target's
			// screen x.
			Type("press " + ScreenX(Player.transform.position.x) + " 300");
			// steps counts commands, not frames. A dead car also ends the loop, and the assert
			// below then fails unless the condition already holds.
			for (int i = 0; i < steps && !condition() && !Player.isDeath; i++)
			{
				// Each step steers under the nearest car ahead; when there is none, thirty frames
				// pass instead so a later step can find one.
				GameObject target = EnemyGenerator.Instance.GetNearEnemy(Player.GetPosition(), true);
				if (target)
					Type("move " + ScreenX(target.transform.position.x) + " 300");
				else
					Type("frames 30");
			}
			Assert.True(condition());
		}

		static void RunUntil(System.Func<bool> condition, int frames)
		{
			// Engine.RunUntil reports whether the condition held within the frame limit; a false
			// result fails the test here.
			Assert.True(Engine.RunUntil(condition, frames));
		}

		/// <summary>When the car has fallen, pays for the revive and plays the revive's end.</summary>
		static void ReviveIfDead()
		{
			if (!Player.isDeath)
				return;
			// The panel shows some frames after the death, so the helper waits for it. Paying
			// needs gems, which the tests that call this seed beforehand.
			RunUntil(() => InGameManager.Instance.PanelSaveMe.activeSelf, 60);
			Type("SaveMe.ButtonSave");
			Type("Revice.Revival");
		}

		[Fact]
		public void EnteringARunShowsThePreRunPanelAndClosingTheTutorialStartsTraffic()
		{
			EnterRun();
			InGameManager game = InGameManager.Instance;
			Assert.True(game.paneItems.activeSelf);
			Assert.True(game.Tutorial.activeSelf);
			Assert.False(game.btnPause.activeSelf);
			Assert.False(Player.IsPlay);
			// Skip by itself only records the Skip trigger on the tutorial's animator. Calls holds
			// the animator calls as strings, and [^1] is the latest one.
			Type("Tutorial.ButtonSkip");
			Assert.Equal("SetTrigger Skip", game.Tutorial.GetComponent<Tutorial>().Anim.Calls[^1]);

			// The hide step swaps the pre-run panels for the boosters panel and the pause button
			// and starts play; traffic then appears within 90 frames.
			Type("InGameManager.HideTutorialPlay");
			Assert.False(game.Tutorial.activeSelf);
			Assert.False(game.paneItems.activeSelf);
			Assert.True(game.panelUseBoosters.activeSelf);
			Assert.True(game.btnPause.activeSelf);
			Assert.True(Player.IsPlay);
			RunUntil(() => EnemyGenerator.Instance.m_Enemies.Count > 0, 90);
		}

		[Fact]
		public void TheCarFollowsThePointerFiresWhileHeldAndItsBulletsDestroyEnemies()
		{
			StartRun();
			// Pressing does not move the car: it stays at x 0 even though 600 is right of centre.
			Type("press 600 300");
			Assert.Equal(0f, Player.transform.position.x);
			// A drag of 120 pixels to the left moves the car by 120 / 360 × 2.8125 = 0.9375 world
			// units, to -0.9375. This is the same scale ScreenX uses.
			Type("move 480 300");
			Assert.InRange(Player.transform.position.x, -0.94f, -0.93f);
			// Holding the pointer fires: main bullets are out, and within 300 frames one of them
			// kills an enemy.
			Assert.True(Active(PoolObject.BulletMain) > 0);
			RunUntil(() => Info.enemyKilled > 0, 300);
			Assert.True(Info.killScore > 0);
			Assert.True(EnemyGenerator.Instance.totalEnemyDestroy > 0);

			// After the release and 15 frames no main bullet is still active, so firing stops with
			// the press.
			Type("release");
			Type("frames 15");
			Assert.False(Player.isPointerDown);
			Assert.Equal(0, Active(PoolObject.BulletMain));
		}

		[Fact]
		public void AnEquippedDroneAndTheCarsTurretFireWhileTheCarFires()
		{
			// Both seeds are written before StartRun so the run loads them. With them, drone 0 is
			// fitted, drone 1 is not, and the car's turret is on.
			PlayerPrefs.SetInt("DroneBulletLeft", 1);
			ObscuredPrefs.SetString(Profile.KEY_CAR_UPGRADE_INFO, "{\"upgradeInfo\":[{\"main\":1,\"armor\":1,\"unlock\":1,\"side\":1,\"special\":1,\"currentColor\":1}]}");
			StartRun();
			Assert.True(Player.drones[0].gameObject.activeSelf);
			Assert.False(Player.drones[1].gameObject.activeSelf);
			Assert.True(Player.carModelCurrent.turret.gameObject.activeSelf);
			// Drone and left side bullets come within 60 frames; the turret's bullets can take up
			// to 300.
			RunUntil(() => Active(PoolObject.BulletDroneNomal) > 0 && Active(PoolObject.BulletSideLeft) > 0, 60);
			RunUntil(() => Active(PoolObject.BulletTurret) > 0, 300);
		}

		[Fact]
		public void TheMagnetPullsDroppedCoinsToTheCarAndTheyAreSavedAtOnce()
		{
			// One free magnet, so FastBuyItem.BuyMagnet takes it without spending gems.
			ObscuredPrefs.SetInt(MysteryData.KEY_COUNT_Magnet, 1);
			EnterRun();
			Type("FastBuyItem.BuyMagnet");
			Type("InGameManager.HideTutorialPlay");
			Assert.True(Player.IsUseMaget);
			Play(() => Player.coinCollect > 0, 40);
			// The stored coin total starts at 100 here, as in the level reward test, so it must
			// equal 100 plus the coins picked up. The matching stored value shows each pickup is
			// saved during the run, not only at game over.
			Assert.Equal(100 + Player.coinCollect, (int)Info.coin);
			Assert.Equal((int)Info.coin, ObscuredPrefs.GetInt(Profile.KEY_COIN));
			Assert.True(Info.itemScore >= 1);
			Assert.Equal(Player.coinCollect, AchievementControl.instance.GetAchievementObject(AchievementCategory.CollectCoins).valueCheck);
		}

		[Fact]
		public void TrainsHazardsRocketsAndChoppersComeAtTheCar()
		{
			// The train road, with IsSetRoadFist set as well, and 100 gems to pay for revives
			// along the way.
			PlayerPrefs.SetInt(Profile.KEY_CURRENT_ROAD, (int)RoadEnum.TrainRail);
			ObscuredPrefs.SetBool("IsSetRoadFist", true);
			ObscuredPrefs.SetInt(Profile.KEY_GEM, 100);
			StartRun();
			bool train = false, hazard = false;
			for (int tries = 0; !(train && hazard) && tries < 5; tries++)
			{
				// The |= latches each sighting across frames, since trains and hazards need not be
				// out at the same time. The single & makes both sides run every frame. A death
				// ends the wait early so the car can be revived, for up to five tries of 900
				// frames.
				RunUntil(() => (train |= Active(PoolObject.Train) > 0) & (hazard |= Active(PoolObject.RoadObstacle) + Active(PoolObject.ObstacleWarning) > 0) || Player.isDeath, 900);
				ReviveIfDead();
			}
			Assert.True(train && hazard);
			Assert.True(EnemyGenerator.Instance.existTrainLeft || EnemyGenerator.Instance.existTrainRight);
			// The same retry pattern, this time waiting for a plane to shoot.
			for (int tries = 0; Active(PoolObject.PlaneBullet) == 0 && tries < 5; tries++)
			{
				RunUntil(() => Active(PoolObject.PlaneBullet) > 0 || Player.isDeath, 900);
				ReviveIfDead();
			}
			// Health is taken once plane bullets are out and must drop within 150 frames, so
			// something hits the car.
			float health = Player.CurrentPercentHealth;
			RunUntil(() => Player.CurrentPercentHealth < health, 150);

			// The chopper is spawned by command; its score is checked against the level 1 points
			// of EnemyType.ArmoredTruck in DataManager.
			Type("EnemyGenerator.SpawnChopperEnemies");
			Chopper chopper = EnemyGenerator.Instance.chopper.GetComponent<Chopper>();
			Assert.True(chopper.gameObject.activeSelf);
			Assert.Equal(DataManager.s_Instance.GetEnemyInfoValue(EnemyType.ArmoredTruck, 1).Point, chopper.Score);
		}

		[Fact]
		public void NitroEndsWithOneBlast()
		{
			StartRun();
			// Once immortal mode ends, within 900 frames, exactly one ImmortalExplosion object is
			// active.
			Type("PlayerController.StartImmortalMode");
			RunUntil(() => !Player.IsImmortalMode(), 900);
			Assert.Equal(1, Active(PoolObject.ImmortalExplosion));
		}

		[Fact]
		public void APoolGrowsPastFiftyBusyObjects()
		{
			StartRun();
			// Objects that are already busy before the loop are counted first, so the 60 new ones
			// can be told apart.
			int busy = Active(PoolObject.TextScore);
			for (int i = 0; i < 60; i++)
				Assert.NotNull(PoolManager.Instance.GetFreeObject(PoolObject.TextScore, Vector3.zero));
			// All 60 requests succeed and all count as active. Active reads only the first
			// pool.amount entries, so amount must rise as the pool grows.
			Assert.Equal(busy + 60, Active(PoolObject.TextScore));
		}

		[Fact]
		public void TheCarDiesAndARevivePaysAGemAndBringsItBackWithNitro()
		{
			// Ten gems; the first revive costs one.
			ObscuredPrefs.SetInt(Profile.KEY_GEM, 10);
			StartRun();
			// No input is sent, so the car is left to die on its own within 1500 frames.
			RunUntil(() => Player.isDeath, 1500);
			Assert.Equal(0f, Player.CurrentPercentHealth);
			SaveMe saveMe = InGameManager.Instance.PanelSaveMe.GetComponent<SaveMe>();
			RunUntil(() => saveMe.gameObject.activeSelf, 60);
			Assert.Equal("1", saveMe.Txt_Coin.text);
			// While the revive panel is up, time is stopped.
			Assert.Equal(0f, Time.timeScale);

			Type("SaveMe.ButtonSave");
			// 10 − 1 = 9 gems after paying.
			Assert.Equal(9, ObscuredPrefs.GetInt(Profile.KEY_GEM));
			Assert.Equal(1, Active(PoolObject.Revice));
			Type("Revice.Revival");
			Assert.False(Player.isDeath);
			Assert.Equal(1f, Player.CurrentPercentHealth);
			Assert.True(Player.IsImmortalMode());
			Assert.Equal(1f, Time.timeScale);
			// Index counts revives: it is 2 after the first one, and the next test shows the price
			// rising with it.
			Assert.Equal(2, SaveMe.Index);
			Assert.False(GameOver.Instance && GameOver.Instance.gameObject.activeSelf);
		}

		[Fact]
		public void EachReviveCostsMoreAndWithoutGemsOrAfterTenTheRunIsOver()
		{
			EnterRun();
			// These are set after entering the run, so the run's own copy in PlayerInfo is set
			// too; the checks below read that copy.
			ObscuredPrefs.SetInt(Profile.KEY_GEM, 4);
			Info.gem = 4;
			InGameManager game = InGameManager.Instance;
			SaveMe saveMe = game.PanelSaveMe.GetComponent<SaveMe>();
			// At Index 3 the price is more than the 4 gems held, so the panel is skipped and the
			// game is over at once.
			SaveMe.Index = 3;
			Type("InGameManager.Show_Save_Me");
			Assert.False(saveMe.gameObject.activeSelf);
			Assert.True(saveMe.Panel_Gameover.activeSelf);

			saveMe.Panel_Gameover.SetActive(false);
			// At Index 2 the price shown is 3, which the 4 gems cover.
			SaveMe.Index = 2;
			Type("InGameManager.Show_Save_Me");
			Assert.Equal("3", saveMe.Txt_Coin.text);
			// Letting the countdown run out declines the revive: game over shows, Index goes back
			// to 1 and no gems are taken.
			Type("SaveMe.Clock_Count_Down");
			Assert.True(saveMe.Panel_Gameover.activeSelf);
			Assert.Equal(1, SaveMe.Index);
			Assert.Equal(4, ObscuredPrefs.GetInt(Profile.KEY_GEM));

			saveMe.Panel_Gameover.SetActive(false);
			// Only the run's copy of gems is raised. At Index 11, past ten revives, the run ends
			// even with gems to pay.
			Info.gem = 100;
			SaveMe.Index = 11;
			Type("InGameManager.Show_Save_Me");
			Assert.True(saveMe.Panel_Gameover.activeSelf);
		}

		[Fact]
		public void GameOverKeepsTheHighScoreExperienceBossDistanceAndKills()
		{
			StartRun();
			// No input is sent, so the run ends on its own within 1500 frames.
			RunUntil(() => GameOver.Instance && GameOver.Instance.gameObject.activeSelf, 1500);
			int score = (int)GameHud.Instance.totalscore;
			int kills = (int)Info.enemyKilled;
			Assert.True(kills > 0);
			// The score is stored both as the best and as the weekly best.
			Assert.Equal(score, ObscuredPrefs.GetInt(Profile.KEY_HIGHSCORE));
			Assert.Equal(score, ObscuredPrefs.GetInt(Profile.KEY_HIGHSCOREWEEKLY));
			string me = PlayFabsControl.s_Instance.CustomIDLogin;
			// Two frames pass before PlayFabServerStandIn is read, so the score has arrived there
			// as both the all-time and the daily statistic.
			Engine.RunFrames(2);
			Assert.Equal(score, PlayFabServerStandIn.GetStatistic(me, PlayFabsControl.HIGH_SCORE_KEY));
			Assert.Equal(score, PlayFabServerStandIn.GetStatistic(me, PlayFabsControl.HIGH_SCORE_DAILY_KEY));
			// Experience gained equals kills here, one per kill, and is kept both in the profile
			// and in its stored value.
			Assert.Equal(kills, ObscuredPrefs.GetInt(Profile.KEY_EXPERIENCE));
			Assert.Equal(kills, Profile.Instance.Experience);
			// The boss counter saved to PlayerPrefs equals the generator's BossScoreCount and has
			// grown above 0 during the run.
			Assert.Equal(EnemyGenerator.Instance.BossScoreCount, PlayerPrefs.GetFloat(Profile.KEY_COUNT_BOSS));
			Assert.True(PlayerPrefs.GetFloat(Profile.KEY_COUNT_BOSS) > 0);
			Assert.Equal(kills, PlayerPrefs.GetInt(ConditionType.Kill.ToString()));
			Assert.Equal(score.ToString(), GameOver.Instance.txtScore.text);

			// After Done and the return to the menu, Restart loads again, and the new PlayerInfo
			// must read back the saved experience and high score.
			Type("GameOver.BtnDone");
			RunUntil(() => Start.Host.InMainMenu(), 300);
			Restart();
			Assert.Equal(kills, (int)Info.experience);
			Assert.Equal(score, (int)Info.highScore);
		}

		[Fact]
		public void DoubleExpDoublesTheExperienceOfTheRun()
		{
			// An owned extra item of type 0 doubles experience: 4 kills give 8.
			ObscuredPrefs.SetString("ExtraItem", "{\"extraItemList\":[{\"type\":0,\"isBought\":true}]}");
			EnterRun();
			Info.enemyKilled = 4;
			// Index 11 is past the last revive, so Show_Save_Me goes straight to game over, where
			// experience is saved.
			SaveMe.Index = 11;
			Type("InGameManager.Show_Save_Me");
			Assert.Equal(8, ObscuredPrefs.GetInt(Profile.KEY_EXPERIENCE));
		}

		[Fact]
		public void EveryLevelGainedPaysItsRewardWhenDoneIsPressedAtOnce()
		{
			EnterRun();
			// Thirty kills are thirty experience points, enough here to gain two levels.
			Info.enemyKilled = 30;
			SaveMe.Index = 11;
			Type("InGameManager.Show_Save_Me");
			Type("GameOver.BtnDone");
			RunUntil(() => Start.Host.InMainMenu(), 300);
			// The rewards are paid after the menu is back; 150 frames give time for both of them.
			Type("frames 150");
			// Levels 1 and 2 give 150 coins each.
			Assert.Equal(100 + 150 + 150, (int)Info.coin);
		}

		[Fact]
		public void AScoreBelowTheBestLeavesTheHighScoreAlone()
		{
			// This best is far above anything a short run scores.
			ObscuredPrefs.SetInt(Profile.KEY_HIGHSCORE, 1000000);
			StartRun();
			RunUntil(() => GameOver.Instance && GameOver.Instance.gameObject.activeSelf, 1500);
			Engine.RunFrames(2);
			Assert.Equal(1000000, ObscuredPrefs.GetInt(Profile.KEY_HIGHSCORE));
			// No score is sent to the server when the best is not beaten, so the statistic stays
			// unset.
			Assert.Null(PlayFabServerStandIn.GetStatistic(PlayFabsControl.s_Instance.CustomIDLogin, PlayFabsControl.HIGH_SCORE_KEY));
			Assert.Equal("1000000", GameOver.Instance.txtHighScore.text);
		}

		[Fact]
		public void PauseFreezesTheRoadResumeCountsDownRestartStartsOverAndHomeLeaves()
		{
			StartRun();
			Type("frames 60");
			// Pausing stops time, and the score does not move during the next 60 frames.
			Type("pause");
			GamePause pause = InGameManager.Instance.PanelGamePause;
			Assert.True(pause.gameObject.activeSelf);
			Assert.Equal(0f, Time.timeScale);
			float score = Info.score;
			Type("frames 60");
			Assert.Equal(score, Info.score);

			// Resume only starts the panel's Hide animation. The count-wait step then shows a
			// countdown from 3, and the panel closes within 600 frames.
			Type("GamePause.BtnResume");
			Assert.Equal("Play Hide", pause.myAnimator.Calls[^1]);
			Type("GamePause.ShowTimeCountWait");
			Assert.Equal("3", pause.txtCountWait.text);
			RunUntil(() => !pause.gameObject.activeSelf, 600);
			Assert.False(BattleManager.Instance.IsPause);
			// The road runs again: 30 frames raise the score.
			Type("frames 30");
			Assert.True(Info.score > score);

			// Counts and a shield are set by hand so that the restart's reset can be seen.
			Player.coinCollect = 22;
			Player.gemCollect = Player.totalUseBooster = 1;
			Player.BoosterShield();
			Type("InGameManager.ShowGamePause");
			// Restart zeroes the counts, removes the shield, restores time, resets the score and
			// shows the tutorial and the item panel again, as at the start of a run.
			Type("GamePause.BtnRestart");
			Assert.Equal(new[] { 0, 0, 0 }, new[] { Player.coinCollect, Player.gemCollect, Player.totalUseBooster });
			Assert.False(Player.HasShieldStack());
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(0f, Info.score);
			Assert.True(InGameManager.Instance.Tutorial.activeSelf);
			Assert.True(InGameManager.Instance.paneItems.activeSelf);
			Assert.False(pause.gameObject.activeSelf);
			Type("InGameManager.HideTutorialPlay");
			Assert.True(Player.IsPlay);

			// Home from the pause menu returns to the main menu within 300 frames.
			Type("InGameManager.ShowGamePause");
			Type("GamePause.BtnGoHome");
			RunUntil(() => Start.Host.InMainMenu(), 300);
		}

		[Fact]
		public void TheBackKeyPausesTheRunDeclinesTheReviveAndLeavesTheGameOver()
		{
			ObscuredPrefs.SetInt(Profile.KEY_GEM, 10);
			StartRun();
			// The back key opens pause; pressed again while pause is open, it leaves pause as it
			// is.
			Type("key Escape");
			GamePause pause = InGameManager.Instance.PanelGamePause;
			Assert.True(pause.gameObject.activeSelf);
			Type("key Escape");
			Assert.True(pause.gameObject.activeSelf);
			Type("GamePause.BtnRestart");
			Type("InGameManager.HideTutorialPlay");

			GameObject saveMe = InGameManager.Instance.PanelSaveMe;
			// After the restart the car is left to die; the 10 gems mean the revive panel is
			// offered.
			RunUntil(() => saveMe.activeSelf, 1500);
			// The back key on the revive panel declines the revive: game over shows and the 10
			// gems stay.
			Type("key Escape");
			Assert.False(saveMe.activeSelf);
			Assert.True(GameOver.Instance.gameObject.activeSelf);
			Assert.Equal(10, ObscuredPrefs.GetInt(Profile.KEY_GEM));
			// On the game over screen the back key leads to the main menu.
			Type("key Escape");
			RunUntil(() => Start.Host.InMainMenu(), 300);
		}

		[Fact]
		public void FastItemsUseFreeCountsThenGemsRefundWhenUntickedAndStartWithTheRun()
		{
			// One free magnet and 2 gems: slot 1 (magnet) shows its free badge and slot 0 (boost)
			// shows its gem price.
			ObscuredPrefs.SetInt(MysteryData.KEY_COUNT_Magnet, 1);
			ObscuredPrefs.SetInt(Profile.KEY_GEM, 2);
			EnterRun();
			FastBuyItem items = InGameManager.Instance.paneItems.GetComponent<PanelItems>().itemContainer.GetComponent<FastBuyItem>();
			Assert.True(items.listFastItem[1].objImageFree.activeSelf);
			Assert.True(items.listFastItem[0].objImageGem.activeSelf);

			// Buying the magnet uses the free count, 1 to 0; buying it again unticks it and gives
			// the count back.
			Type("FastBuyItem.BuyMagnet");
			Assert.Equal(0, ObscuredPrefs.GetInt(MysteryData.KEY_COUNT_Magnet));
			Type("FastBuyItem.BuyMagnet");
			Assert.Equal(1, ObscuredPrefs.GetInt(MysteryData.KEY_COUNT_Magnet));
			Assert.False(items.listFastItem[1].objTickBuy.activeSelf);
			// The magnet is ticked again. Then the boost costs a gem, 2 to 1, and a second press
			// refunds it, back to 2.
			Type("FastBuyItem.BuyMagnet");
			Type("FastBuyItem.BuyItemBoost");
			Assert.Equal(1, ObscuredPrefs.GetInt(Profile.KEY_GEM));
			Type("FastBuyItem.BuyItemBoost");
			Assert.Equal(2, ObscuredPrefs.GetInt(Profile.KEY_GEM));
			// Ticking the boost again leaves 1 gem. That is too few for the kill score item in
			// slot 2, which stays unticked and opens the not-enough-gems panel.
			Type("FastBuyItem.BuyItemBoost");
			Type("FastBuyItem.BuyKillScore");
			Assert.False(items.listFastItem[2].objTickBuy.activeSelf);
			Assert.True(UITopPlayerInfo.s_Instance.panelNotEnoughGem.activeSelf);
			Assert.Equal(1, ObscuredPrefs.GetInt(Profile.KEY_GEM));

			// Starting the run applies what is ticked: the boost gives immortal mode and the
			// magnet is on. The unbought kill score item leaves the multiplier at 1, and the tick
			// on slot 0 is cleared.
			Type("InGameManager.HideTutorialPlay");
			Assert.True(Player.IsImmortalMode());
			Assert.True(Player.isUseItemMagnet);
			Assert.True(Player.IsUseMaget);
			Assert.Equal(1, Player.mulFactorDefault);
			Assert.False(items.listFastItem[0].objTickBuy.activeSelf);
		}

		[Fact]
		public void BoostersAreBoughtInStepsOfThreeAndUpToThreeAreChosenForTheRun()
		{
			// 2400 coins: enough for one purchase of four at 500 each, but not for a second
			// purchase.
			ObscuredPrefs.SetInt(Profile.KEY_COIN, 2400);
			EnterRun();
			Type("Booster.OpenPanelBoosterInfo MultiphyPoint");
			PanelBuyBooster shop = Object.FindObjectOfType<PanelBuyBooster>();
			// One MultiphyPoint costs 500; ButtonAdd adds three, making 4 for 2000.
			Assert.Equal("500", shop.txtPrice.text);
			Type("PanelBuyBooster.ButtonAdd");
			Assert.Equal("2000", shop.txtPrice.text);
			Assert.Equal("4", shop.inputAmount.text);
			// 2400 − 2000 = 400 coins are left and 4 boosters are owned; the amount goes back to
			// 1.
			Type("PanelBuyBooster.ButtonBuy");
			Assert.Equal(400, ObscuredPrefs.GetInt(Profile.KEY_COIN));
			Assert.Equal(4, ObscuredPrefs.GetInt("NumberBoosterMultiphyPoint"));
			Assert.Equal("1", shop.inputAmount.text);
			// A second buy of 500 fails with only 400 coins, and nothing changes.
			Type("PanelBuyBooster.ButtonBuy");
			Assert.True(UITopPlayerInfo.s_Instance.panelNotEnoughCoin.activeSelf);
			Assert.Equal(400, ObscuredPrefs.GetInt(Profile.KEY_COIN));
			Assert.Equal(4, ObscuredPrefs.GetInt("NumberBoosterMultiphyPoint"));
			// The shield costs gems, and none are held, so it is refused.
			Type("Booster.OpenPanelBoosterInfo Shield");
			Type("PanelBuyBooster.ButtonBuy");
			Assert.True(UITopPlayerInfo.s_Instance.panelNotEnoughGem.activeSelf);
			Assert.Equal(0, ObscuredPrefs.GetInt("NumberBoosterShield"));
			Type("PanelBuyBooster.Hide");

			// One of each other booster, so the select buttons below have something to choose.
			foreach (BoosterType type in new[] { BoosterType.Shield, BoosterType.RecoverFullHP, BoosterType.X2Stats })
				DataManager.s_Instance.SetAmountBooster(type, 1);
			// Selecting moves owned MultiphyPoint into the chosen count, three of the four here,
			// leaving one.
			Type("boosters2.ButtonSelect");
			Assert.Equal(1, ObscuredPrefs.GetInt("NumberBoosterMultiphyPoint"));
			Assert.Equal(3, ObscuredPrefs.GetInt("NumberBoosterChosenMultiphyPoint"));
			Type("boosters0.ButtonSelect");
			Type("boosters3.ButtonSelect");
			// The chosen list is a string of button numbers in the order they were chosen: 2, 0,
			// 3.
			Assert.Equal("203", ObscuredPrefs.GetString(GameConfig.SAVE_BOOSTERS_CHOSEN));
			// A fourth choice replaces the oldest: 2 becomes 4, giving 403, and MultiphyPoint's
			// three go back to owned.
			Type("boosters4.ButtonSelect");
			Assert.Equal("403", ObscuredPrefs.GetString(GameConfig.SAVE_BOOSTERS_CHOSEN));
			Assert.Equal(4, ObscuredPrefs.GetInt("NumberBoosterMultiphyPoint"));
			Assert.Equal(0, ObscuredPrefs.GetInt("NumberBoosterChosenMultiphyPoint"));
			Assert.Equal(1, ObscuredPrefs.GetInt("NumberBoosterChosenX2Stats"));

			// Unselecting returns X2Stats from chosen to owned.
			Type("btnUnSelect.Click");
			Assert.Equal(0, ObscuredPrefs.GetInt("NumberBoosterChosenX2Stats"));
			Assert.Equal(1, ObscuredPrefs.GetInt("NumberBoosterX2Stats"));
		}

		[Fact]
		public void AChosenBoosterIsUsedInTheRunAndItsCountGoesDown()
		{
			// Two shields are chosen, and the chosen list names only slot 0.
			ObscuredPrefs.SetInt("NumberBoosterChosenShield", 2);
			ObscuredPrefs.SetString(GameConfig.SAVE_BOOSTERS_CHOSEN, "0");
			StartRun();
			PanelUseBooster panel = InGameManager.Instance.panelUseBoosters.GetComponent<PanelUseBooster>();
			BoosterUse shield = panel.boostersUse[0];
			Assert.True(shield.gameObject.activeSelf);
			Assert.False(panel.boostersUse[1].gameObject.activeSelf);
			Assert.Equal(BoosterType.Shield, shield.boosterType);

			// One use spends a chosen shield, 2 to 1, gives the shield, and locks the button until
			// its cooldown, under 150 frames, passes.
			Type("BoosterUse.ExecuteUseBooster");
			Assert.Equal(1, ObscuredPrefs.GetInt("NumberBoosterChosenShield"));
			Assert.True(Player.HasShieldStack());
			Assert.True(Player.itemEffect[4].activeSelf);
			Assert.False(shield.btnUse.interactable);
			Assert.Equal(1, Player.totalUseBooster);
			Type("frames 150");
			Assert.True(shield.btnUse.interactable);
			// The last use drops the count to 0 and hides the booster.
			Type("BoosterUse.ExecuteUseBooster");
			Assert.Equal(0, ObscuredPrefs.GetInt("NumberBoosterChosenShield"));
			Assert.False(shield.gameObject.activeSelf);
		}

		[Fact]
		public void TheBossComesAtItsDistanceAndItsDefeatRaisesTheNextDistance()
		{
			// A car upgraded to level 10, 100 gems for revives and the saved boss counter at 1490,
			// so the boss warning shows within 900 frames.
			ObscuredPrefs.SetString(Profile.KEY_CAR_UPGRADE_INFO, "{\"upgradeInfo\":[{\"main\":10,\"armor\":10,\"unlock\":1,\"side\":10,\"special\":0,\"currentColor\":1}]}");
			ObscuredPrefs.SetInt(Profile.KEY_GEM, 100);
			PlayerPrefs.SetFloat(Profile.KEY_COUNT_BOSS, 1490f);
			StartRun();
			EnemyGenerator enemies = EnemyGenerator.Instance;
			RunUntil(() => enemies.panelBossWarning.gameObject.activeSelf, 900);
			Assert.True(enemies.panelBossWarning.BossImage[0].activeSelf);
			// A death ends the wait early so the car can be revived before waiting for the boss
			// again.
			RunUntil(() => enemies.boss && enemies.boss.gameObject.activeInHierarchy || Player.isDeath, 200);
			ReviveIfDead();
			RunUntil(() => enemies.boss && enemies.boss.gameObject.activeInHierarchy, 200);
			Assert.IsType<BossTank>(enemies.boss);
			// After the tank falls, the next boss distance becomes 1700; deaths on the way are
			// revived, for up to five tries.
			for (int tries = 0; Profile.Instance.DistanceShowBoss < 1700f && tries < 5; tries++)
			{
				RunUntil(() => Profile.Instance.DistanceShowBoss == 1700f || Player.isDeath, 600);
				ReviveIfDead();
			}
			// The defeat resets the boss counter to 0, saves 1700, raises the first boss to level
			// 2 and moves currentBoss on to 1.
			Assert.Equal(0f, PlayerPrefs.GetFloat(Profile.KEY_COUNT_BOSS));
			Assert.Equal(1700f, PlayerPrefs.GetFloat(Profile.KEY_DISTANCE_SHOW_BOSS));
			Assert.Equal(2, DataManager.s_Instance.bossStatus.bossInfo[0].currentLevel);
			Assert.Contains("\"currentBoss\":1", PlayerPrefs.GetString(DataManager.KEY_BOSS_STATUS));
			// Then the boss leaves the screen and counts as one boss destroyed.
			RunUntil(() => !enemies.IsBossVisible || Player.isDeath, 120);
			ReviveIfDead();
			RunUntil(() => !enemies.IsBossVisible, 120);
			Assert.Equal(1, enemies.totalBossDestroy);
			Assert.False(enemies.boss.gameObject.activeInHierarchy);
		}

		/// <summary>Spawns the boss of the given index, as the boss distance does.</summary>
		static EnemyBoss SpawnBoss(int boss)
		{
			// Setting currentBoss chooses which boss SpawnBoss brings in; in these tests 2 gives
			// BossMech1 and 3 gives BossCruiser.
			DataManager.s_Instance.bossStatus.currentBoss = boss;
			Type("EnemyGenerator.SpawnBoss");
			return EnemyGenerator.Instance.boss;
		}

		[Fact]
		public void TheCruiserOpensItsHeadWhenOneHitTakesItFromAboveHalfToBelowAThird()
		{
			StartRun();
			EnemyBoss cruiser = SpawnBoss(3);
			Assert.IsType<BossCruiser>(cruiser);
			HealthBar bar = cruiser.GetComponentInChildren<HealthBar>();
			// 5500 damage in one hit takes the cruiser's bar from full to between 1% and 29%. That
			// sets animator Mode 1 and has its cannon fire within 150 frames.
			cruiser.ReceiveDamage(5500);
			Assert.InRange(bar.GetPercent(), 0.01f, 0.29f);
			Assert.Contains("SetInteger Mode 1", cruiser.GetComponent<Animator>().Calls);
			RunUntil(() => ((BossCruiser)cruiser).aniCanon.Calls.Contains("SetTrigger Fire"), 150);
		}

		[Fact]
		public void TheMechHoldsFireThroughItsEntranceAndSlashesAfterItsLongFlightAtHalfHealth()
		{
			StartRun();
			EnemyBoss mech = SpawnBoss(2);
			Assert.IsType<BossMech1>(mech);
			Animator anim = mech.GetComponent<Animator>();
			// Through its entrance, until it stands, the mech does not fire; 60 frames later it
			// does.
			RunUntil(() => anim.Calls.Contains("SetTrigger Stand"), 150);
			Assert.DoesNotContain("SetTrigger Fire", anim.Calls);
			Type("frames 60");
			Assert.Contains("SetTrigger Fire", anim.Calls);

			// The calls logged so far are skipped, so the checks below see only what follows the
			// hit.
			int hit = anim.Calls.Count;
			// 4000 damage leaves 20% to 50% health; the mech flies, stands again and then slashes
			// within 90 frames.
			mech.ReceiveDamage(4000);
			Assert.InRange(mech.GetComponentInChildren<HealthBar>().GetPercent(), 0.2f, 0.5f);
			RunUntil(() => anim.Calls.Skip(hit).Contains("SetTrigger Stand"), 300);
			int landed = anim.Calls.Count;
			RunUntil(() => anim.Calls.Skip(landed).Any(c => c.StartsWith("SetTrigger Slice")), 90);
		}

		/// <summary>
		/// The bosses after the tank fight with what their prefabs hold: the plane's gun, the mech's flights between its
		/// spots and its rockets, the sky plane's rockets at the road and the cruiser's turrets.
		/// </summary>
		[Fact]
		public void ThePlaneMechSkyPlaneAndCruiserFireTheirGunsAndFlyBetweenTheirSpots()
		{
			StartRun();
			// A shield keeps the car alive while the bosses fire.
			Player.BoosterShield();
			EnemyBoss plane = SpawnBoss(1);
			RunUntil(() => Active(PoolObject.PlaneBullet) > 0, 90);
			// 100000 damage finishes each boss before the next one is spawned.
			plane.ReceiveDamage(100000);
			BossMech1 mech = (BossMech1)SpawnBoss(2);
			// Once the mech has left x 0, it has flown to another spot.
			RunUntil(() => mech.bossMech.transform.position.x != 0f, 240);
			RunUntil(() => Active(PoolObject.MechRocket) > 0, 120);
			mech.ReceiveDamage(100000);
			EnemyBoss skyPlane = SpawnBoss(4);
			RunUntil(() => Active(PoolObject.SkyPlaneRocket) > 0, 120);
			skyPlane.ReceiveDamage(100000);
			Player.BoosterShield();
			SpawnBoss(3);
			RunUntil(() => Active(PoolObject.CruiserBullet) > 0, 240);
			// The plane, mech and sky plane are down; the cruiser is left alive.
			Assert.Equal(3, EnemyGenerator.Instance.totalBossDestroy);
		}

		[Fact]
		public void AnEnemyRammedSideOnUnderAShieldDiesOnce()
		{
			StartRun();
			RunUntil(() => EnemyGenerator.Instance.m_Enemies.Count > 0, 90);
			// With a shield, the car destroys what it rams.
			Player.BoosterShield();
			GameObject enemy = EnemyGenerator.Instance.m_Enemies[0];
			long kills = Info.enemyKilled;
			int destroyed = EnemyGenerator.Instance.totalEnemyDestroy;
			// Moving the enemy onto the car makes them collide; two frames later the enemy is gone
			// and each counter has risen by exactly one.
			enemy.transform.position = Player.transform.position;
			Type("frames 2");
			Assert.False(enemy.activeSelf);
			Assert.Equal(kills + 1, (long)Info.enemyKilled);
			Assert.Equal(destroyed + 1, EnemyGenerator.Instance.totalEnemyDestroy);
		}

		[Fact]
		public void ATrainRammedUnderAShieldIsDestroyedOnce()
		{
			PlayerPrefs.SetInt(Profile.KEY_CURRENT_ROAD, (int)RoadEnum.TrainRail);
			ObscuredPrefs.SetBool("IsSetRoadFist", true);
			StartRun();
			// With no frames per command, SpawnTrain is retried up to 11 times without advancing
			// time, until one train is active. Then 30 frames per command is set back for the rest
			// of the test.
			Start.Program.FramesPerCommand = 0;
			for (int i = 0; i < 11 && Active(PoolObject.Train) == 0; i++)
				Type("EnemyGenerator.SpawnTrain");
			Start.Program.FramesPerCommand = 30;
			Train train = PoolManager.Instance.GetListObjectById(PoolObject.Train).list.First(o => o.activeSelf).GetComponent<Train>();
			Player.BoosterShield();
			long kills = Info.enemyKilled;
			// Shifts the whole train so that its first car sits on the player's car.
			train.transform.position += Player.transform.position - train.trainFirst.transform.position;
			Type("frames 2");
			// The first car is destroyed and counted once as a train and once as a kill.
			Assert.False(train.trainFirst.gameObject.activeSelf);
			Assert.Equal(1, EnemyGenerator.Instance.totalTrainDestroy);
			Assert.Equal(kills + 1, (long)Info.enemyKilled);
		}

		/// <summary>A rival scores 150 to the player's 100 on the leaderboard; the run starts and the rival drives in.</summary>
		EnemyUserManager RivalDrivesIn()
		{
			// Boot comes first so that PlayFabsControl.s_Instance exists. Then the player's score
			// is set to 100 and a rival is added at 150, and Restart makes the game read the board
			// again.
			Boot();
			PlayFabServerStandIn.SetStatistic(PlayFabsControl.s_Instance.CustomIDLogin, PlayFabsControl.HIGH_SCORE_KEY, 100);
			PlayFabServerStandIn.AddPlayer("Rival", new System.Collections.Generic.Dictionary<string, int> { { PlayFabsControl.HIGH_SCORE_KEY, 150 } });
			Restart();
			// The leaderboard is opened and closed before playing; the rival's score and name are
			// checked below.
			Type("MainMenu.ButtonShowLeaderboard");
			Type("LeaderBoard.ButtonDone");
			Type("MainMenu.ButtonPlay");
			Type("CarShowMainMenu.EventEndHideCar");
			// FindObjectsOfTypeAll also finds the manager while it is inactive.
			EnemyUserManager rival = Resources.FindObjectsOfTypeAll<EnemyUserManager>()[0];
			Assert.Equal(150, rival.enemyScore);
			Assert.Equal("Rival", rival.txtNameUser.text);
			// There is no Tutorial.ButtonSkip here: the hide step alone starts the run.
			Type("InGameManager.HideTutorialPlay");
			RunUntil(() => rival.userCar.activeSelf, 60);
			return rival;
		}

		[Fact]
		public void TheRivalJustAboveOnTheLeaderboardDrivesInAndDropsGemsWhenBeaten()
		{
			EnemyUserManager rival = RivalDrivesIn();
			Assert.True(rival.enemyUserWarning.activeSelf);
			float x = rival.userCar.transform.position.x;
			Type("press 360 300");
			// 360 is the screen x of world 0, where the car starts, so the move puts the car under
			// the rival. Adding 0.5 before the cast rounds to the nearest pixel for positive
			// values.
			Type("move " + (int)((x / 2.8125f + 1f) / 2f * 720f + 0.5f) + " 300");
			// Firing from under the rival beats it: its car goes, the delete car is not shown and
			// two gems drop.
			RunUntil(() => !rival.userCar.activeSelf, 300);
			Assert.False(EnemyGenerator.Instance.deleteCar.activeSelf);
			Assert.Equal(2, Active(PoolObject.PickupGem));
		}

		[Fact]
		public void TheRivalRammedSideOnUnderAShieldCountsOneKill()
		{
			EnemyUserManager rival = RivalDrivesIn();
			Player.BoosterShield();
			// With a shield and moved onto the car, the rival is gone two frames later and counts
			// as one Killplayer achievement.
			rival.userCar.transform.position = Player.transform.position;
			Type("frames 2");
			Assert.False(rival.userCar.activeSelf);
			Assert.Equal(1, AchievementControl.instance.GetAchievementObject(AchievementCategory.Killplayer).valueCheck);
		}
	}
}
