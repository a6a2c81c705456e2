/*
 * Shows Unity rewarded video ads and grants the reward for the requested category when the ad
 * finishes. One instance lasts across scenes: Awake keeps the first and destroys later duplicates,
 * and the instance property finds one in the scene on demand. ShowUnityAds stores the category and
 * optional shop item, then shows the "rewardedVideo" placement if an ad is ready.
 * AdCallbackhandler reads those stored fields later, so a second request before the callback
 * replaces them. On skip or failure it reports zero reward for the known categories.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsControl : MonoBehaviour
{
		private static UnityAdsControl _instance;
		public bool TestMode;
		public CarShopItem item;

		TypeVideoAds categoryShowVideo;

		/// <summary>
		/// Returns null when no instance exists in the scene; a found instance is marked to survive
		/// scene loads.
		/// </summary>
		public static UnityAdsControl instance {
				get {
						if (_instance == null) {
								_instance = FindObjectOfType<UnityAdsControl>();
								if (_instance == null)
										return null;
								DontDestroyOnLoad(_instance.gameObject);
						}
						return _instance;
				}
		}

		void Awake()
		{
				if (_instance == null) {
						_instance = this;
						// DontDestroyOnLoad only applies to root objects, so it is called only
						// when there is no parent.
						if (this.transform.parent == null) {
								DontDestroyOnLoad(this);
						}
				} else if (this != _instance) {
						Destroy(this.gameObject);
				}
		}

		void Start()
		{
		}

		#region Unity Video

		public void ShowUnityAds(TypeVideoAds _categoryShowVideo, CarShopItem item = null)
		{
				// The item defaults to null, which clears any shop item left from an earlier
				// request.
				this.item = item;
				categoryShowVideo = _categoryShowVideo;
				ShowAdVideoAds();
		}

		void ShowAdVideoAds()
		{
				string placementid = "rewardedVideo";
				ShowOptions option = new ShowOptions();

				option.resultCallback = AdCallbackhandler;

				// If no ad is ready, nothing is shown and the callback never runs, so there is no
				// reward and no notice.
				if (Advertisement.IsReady()) {
						Debug.Log("video ads ready");
						Advertisement.Show(placementid, option);
				} else {
						Debug.Log("video ads error");
				}
		}

		void AdCallbackhandler(ShowResult result)
		{
				NotifyInfo notify = NotifyInfo.Instance;
				switch (result) {
				case ShowResult.Finished:
						Debug.Log("Ad Finished. Rewarding player...");

						// Coins give 100 and keys give 1; a car ad counts one view toward the
						// special condition, and energy is handed to the world boss energy popup.
						if (categoryShowVideo == TypeVideoAds.AdsRewardCoin) {
								//Reward
								BattleManager.Instance.playerInfo.AddCoin(100);
								notify.SetInfo("You got", 100.ToString(), "coins.", true, true, 0);
								AchievementControl.instance.ReportValueAchievement(AchievementCategory.WatchVideoAds, 1, true, true, true);
								GoogleAnalyticsControl.instance.LogEventHaveLevel(TypeAnalyticsEvent.VideoAdsReward, "Coin Reward");
						} else if (categoryShowVideo == TypeVideoAds.AdsRewardKey) {
								//Reward
								BattleManager.Instance.playerInfo.AddKey(1);
								notify.SetInfo("You got", 1.ToString(), "tank of gas.", true, true, 0);
								AchievementControl.instance.ReportValueAchievement(AchievementCategory.WatchVideoAds, 1, true, true, true);
								GoogleAnalyticsControl.instance.LogEventHaveLevel(TypeAnalyticsEvent.VideoAdsReward, "Key Reward");
						} else if (categoryShowVideo == TypeVideoAds.AdsRewardCar) {
								AchievementControl.instance.ReportValueAchievement(AchievementCategory.WatchVideoAds, 1, true, true, true);
								SpecialConditionData.s_Instance.SubmitData(ConditionType.Ads, 1);
								GoogleAnalyticsControl.instance.LogEventHaveLevel(TypeAnalyticsEvent.VideoAdsReward, "Car Special");
						} else if (categoryShowVideo == TypeVideoAds.AdsRewardEnergy) {
								MainMenu.Instance.worldBossPanel.popupEnergy.PurchaseSuccessedByVideoAds();
						} else {
								Debug.Log("Gameover Ads.");
						}

						// For a shop item, the watch time is stored in invariant-culture format so
						// the string does not depend on device locale, the item's timer is set to
						// 5, and its watch button is disabled.
						if (item) {
								PlayerPrefs.SetString("lastimewatch", System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
								item.Submit().SetTimeValue(5);
								if (item.watchVideo)
										item.watchVideo.interactable = false;
								item.UpdateProgressBar(null);
						}
						break;
				case ShowResult.Skipped:
						if (categoryShowVideo == TypeVideoAds.AdsRewardCoin) {
								notify.SetInfo("Failed! Recieved", 0.ToString(), "coin.", true, true, 0);
						} else if (categoryShowVideo == TypeVideoAds.AdsRewardKey) {
								notify.SetInfo("Failed! Recieved", 0.ToString(), "tank of Gas.", true, true, 0);
						} else if (categoryShowVideo == TypeVideoAds.AdsRewardCar) {
								notify.SetInfo("Failed! Recieved", 0.ToString(), "car special.", true, true, 0);
						} else if (categoryShowVideo == TypeVideoAds.AdsRewardEnergy) {
								notify.SetInfo("Failed! Recieved", 0.ToString(), "energy.", true, true, 0);
						} else {
								// Other categories, such as game-over ads, return without any
								// notice.
								return;
						}
						notify.ShowNotifyInfo(0f);
						break;
				// A failed ad shows the same zero-reward messages as a skipped one.
				case ShowResult.Failed:
						if (categoryShowVideo == TypeVideoAds.AdsRewardCoin) {
								notify.SetInfo("Failed! Recieved", 0.ToString(), "coin.", true, true, 0);
						} else if (categoryShowVideo == TypeVideoAds.AdsRewardKey) {
								notify.SetInfo("Failed! Recieved", 0.ToString(), "tank of Gas.", true, true, 0);
						} else if (categoryShowVideo == TypeVideoAds.AdsRewardCar) {
								notify.SetInfo("Failed! Recieved", 0.ToString(), "car special.", true, true, 0);
						} else if (categoryShowVideo == TypeVideoAds.AdsRewardEnergy) {
								notify.SetInfo("Failed! Recieved", 0.ToString(), "energy.", true, true, 0);
						} else {
								return;
						}
						notify.ShowNotifyInfo(0f);
						break;
				}
		}

		#endregion
}
