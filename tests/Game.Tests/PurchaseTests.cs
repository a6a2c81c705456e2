/*
 * Drives the shop screens through typed UI commands after Boot, then checks wallet values, saved
 * prefs and panel state. A paid store product fails with a "purchase failed" notice until
 * StandardPurchasingModule.MarkPaid is called for its product id, so each paid case runs once
 * unpaid and once paid. The ad tests compare the default video path, which leaves
 * Advertisement.Shown empty, with the removed-ads path, where each video is recorded there.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
	public class PurchaseTests : GameTest
	{
		/// <summary>
		/// Read live on every access so each assert sees the current player and notice text.
		/// </summary>
		static PlayerInfo Player => BattleManager.Instance.playerInfo;

		static string Notice => NotifyInfo.Instance.TxtDescription.text;

		[Fact]
		public void WalletBarTradesGemsForCoinsAndGasAndSellsGemPacks()
		{
			// Boot leaves 100 coins and 0 gems, so AddGem gives 100 gems. The coin and gas packs
			// then cost 30 gems together (100 to 70), and coins reach 3100.
			Boot();
			Player.AddGem(100);
			Type("UITopPlayerInfo.BtnBuyCoin");
			Type("PackCoinManager.BuyPack2");
			Type("UITopPlayerInfo.BtnBuyKey");
			Type("PackKeyManager.BuyPack1");
			Assert.Equal(3100, (int)Player.coin);
			Assert.Equal(15, (int)Player.key);
			// Reading the saved Gem pref rather than Player.gem shows the spend was persisted, not
			// only held in memory.
			Assert.Equal(70, ObscuredPrefs.GetInt("Gem"));

			Type("UITopPlayerInfo.BtnBuyGem");
			// Unpaid, the store refuses the product: the notice appears and gems stay at 70.
			Type("PackGemManager.BuyIAPGem 0");
			Assert.Contains("purchase failed", Notice);
			Assert.Equal(70, (int)Player.gem);
			StandardPurchasingModule.MarkPaid("gem_pack_1");
			// With gem_pack_1 marked paid, the same index-0 button adds 20 gems (70 to 90).
			Type("PackGemManager.BuyIAPGem 0");
			Assert.Equal(90, ObscuredPrefs.GetInt("Gem"));
		}

		[Fact]
		public void CoinPackWithoutEnoughGemsShowsTheNoticeAndChargesNothing()
		{
			Boot();
			// With 0 gems the pack cannot be afforded, so only the notice panel opens and no
			// balance changes.
			Type("PackCoinManager.BuyPack1");
			Assert.True(UITopPlayerInfo.s_Instance.panelNotEnoughGem.activeSelf);
			Assert.Equal(100, (int)Player.coin);
			Assert.Equal(0, (int)Player.gem);
		}

		[Fact]
		public void VideosGrantCoinsAndGasThroughAdMobAgainAndAgain()
		{
			Boot();
			// The first video's notice is closed and the second reopens it, which shows the reward
			// can be claimed again.
			Type("UITopPlayerInfo.ButtonRewardCoin");
			Type("NotifyInfo.BtnClose");
			Assert.False(NotifyInfo.Instance.notificationObject.activeInHierarchy);
			Type("UITopPlayerInfo.ButtonRewardCoin");
			Assert.True(NotifyInfo.Instance.notificationObject.activeInHierarchy);
			Type("UITopPlayerInfo.ButtonRewardKey");
			// Shown stays empty because these videos go through AdMob. Two coin videos take coins
			// from 100 to 300, so each pays 100.
			Assert.Empty(Advertisement.Shown);
			Assert.Equal(300, (int)Player.coin);
			Assert.Equal(11, ObscuredPrefs.GetInt("Key"));
		}

		[Fact]
		public void EveryThirdCountShowsAnInterstitialAndTheNextOneLoadsWhenItCloses()
		{
			Boot();
			// The reference is taken before counting, so the asserts can tell the old ad from its
			// replacement.
			GoogleMobileAds.Api.InterstitialAd shown = Plugin.AdmobController.instance.interstitial;
			for (int i = 0; i < 3; i++)
				Type("AdmobController.CountInterstitial");
			// After three counts the old ad is no longer loaded, while the controller already
			// holds a new, loaded one.
			Assert.False(shown.IsLoaded());
			Assert.True(Plugin.AdmobController.instance.interstitial.IsLoaded());
		}

		[Fact]
		public void WithAdsRemovedVideosFallBackToUnityAds()
		{
			// Set before Boot so the flag is read at startup.
			ObscuredPrefs.SetInt(Profile.KEY_REMOVED_ADS, 1);
			Boot();
			Type("UITopPlayerInfo.ButtonRewardCoin");
			Type("UITopPlayerInfo.ButtonRewardKey");
			// Both videos are recorded as Unity Ads. One coin video pays 100 (100 to 200).
			Assert.Equal(2, Advertisement.Shown.Count);
			Assert.Equal(200, (int)Player.coin);
			Assert.Equal(11, (int)Player.key);
		}

		[Fact]
		public void BundleShopGivesTheFreeBundleAndAPaidOneUpToTheirLimits()
		{
			Boot();
			Type("PanelBundlePack.ShowPanel");
			// The first bundle row is free and adds 1000 coins (100 to 1100).
			Type("objItemBundle(Clone).ButtonPurchase");
			Assert.Equal(1100, (int)Player.coin);
			Type("objItemBundleSpecial.ButtonPurchase");
			Assert.Contains("purchase failed", Notice);
			Assert.Equal(0, PlayerPrefs.GetInt("Vip 5"));

			StandardPurchasingModule.MarkPaid("bundle_5");
			Type("objItemBundleSpecial.ButtonPurchase");
			// The paid special bundle adds 100000 coins (1100 to 101100), 1030 gems and 10
			// shields.
			Assert.Equal(101100, (int)Player.coin);
			Assert.Equal(1030, (int)Player.gem);
			Assert.Equal(10, (int)DataManager.s_Instance.GetAmountBooster(BoosterType.Shield));
			BundlePackItem special = MainMenu.Instance.panelBundlePack.objItemBundleSpecial;
			Assert.Equal("Received", special.txtPrice.text);
			Assert.False(special.btnBuy.interactable);
			Assert.Equal(1, PlayerPrefs.GetInt("VIP 0"));
			// A new BundlePackDataModel reads the saved counts: 1 for the free bundle at index 0
			// and 1 for the special bundle at index 5.
			Assert.Equal(new[] { 1, 0, 0, 0, 0, 1 }, new BundlePackDataModel().purchaseCount);
		}

		[Fact]
		public void SpecialPackOpensWhenEnergyRunsOutCountsDownAndIsBought()
		{
			Boot();
			// Spending energy before pressing play is what makes the play attempt open the special
			// pack.
			Player.SubEnergy(5);
			Type("MainMenu.ButtonPlayWorldBoss");
			Type("MainMenu.InitGameWhenLoadingScreen");
			PanelSpecialPack panel = MainMenu.Instance.panelSpecialPack;
			Assert.True(panel.gameObject.activeSelf);
			// The 12-hour window starts when the pack is shown, so the timer begins at 11:59.
			Assert.StartsWith("11:59:", panel.txtTimeLimit.text);
			Type("PanelSpecialPack.ButtonPurchase");
			Assert.Contains("purchase failed", Notice);
			Assert.Equal(1, DataManager.s_Instance.GetOpenSpecialPack(TypeSpecialPack.SpecialPack02));

			StandardPurchasingModule.MarkPaid("special_pack_02");
			Type("PanelSpecialPack.ButtonPurchase");
			// The paid pack sets saved energy to 5 and gems to 50, then marks the pack Purchased.
			Assert.Equal(5, ObscuredPrefs.GetInt("Energy"));
			Assert.Equal(50, (int)Player.gem);
			Assert.Equal((int)SpecialPackState.Purchased, DataManager.s_Instance.GetOpenSpecialPack(TypeSpecialPack.SpecialPack02));
		}

		[Fact]
		public void SpecialPackIsWithdrawnTwelveHoursAfterItIsFirstShown()
		{
			Boot();
			DataManager.s_Instance.SetOpenSpecialPack(TypeSpecialPack.SpecialPack012, 1);
			Type("MainMenu.InitGameWhenLoadingScreen");
			DataManager.s_Instance.GetTimeLimited(TypeSpecialPack.SpecialPack012, out DateTime end);
			// The end time lies between 11.99 and 12 hours ahead, which allows for the time the
			// test takes.
			Assert.InRange((end - DateTime.Now).TotalHours, 11.99, 12);

			// Moving the end one second into the past and reloading withdraws the pack. It is then
			// stored as Purchased, the same state a bought pack has.
			DataManager.s_Instance.SetTimeLimited(TypeSpecialPack.SpecialPack012, DateTime.Now.AddSeconds(-1));
			Type("MainMenu.InitGameWhenLoadingScreen");
			Assert.False(MainMenu.Instance.panelSpecialPack.gameObject.activeSelf);
			Assert.Equal((int)SpecialPackState.Purchased, DataManager.s_Instance.GetOpenSpecialPack(TypeSpecialPack.SpecialPack012));
		}

		[Fact]
		public void PaidPurchaseGoesToThePanelItsNameNames()
		{
			Boot();
			Type("PanelBundlePack.ShowPanel");
			StandardPurchasingModule.MarkPaid("bundle_1");
			// The reward lands on the bundle panel that was opened first: coins go from 100 to
			// 5100 and "VIP 1" becomes 1.
			Type("IAPController.BuyProductType Bundle1");
			Assert.Equal(5100, (int)Player.coin);
			Assert.Equal(1, PlayerPrefs.GetInt("VIP 1"));
		}
	}
}
