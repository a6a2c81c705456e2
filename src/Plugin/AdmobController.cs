using System;
using UnityEngine.Advertisements;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

using GoogleMobileAds.Api;

namespace Plugin{
    public class AdmobController : MonoBehaviour
    {
        public string androidBanerID = "ca-app-pub-xxxxxxxxxxxxxxxx/xxxxxxxxxx";
        public string androidInterstitialID = "ca-app-pub-xxxxxxxxxxxxxxxx/xxxxxxxxxx";
        public string androidRewardVideoID = "ca-app-pub-xxxxxxxxxxxxxxxx/xxxxxxxxxx";

        public string iosBanerID = "ca-app-pub-xxxxxxxxxxxxxxxx/xxxxxxxxxx";
        public string iosInterstitialID = "ca-app-pub-xxxxxxxxxxxxxxxx/xxxxxxxxxx";
        public string iosRewardVideoID = "ca-app-pub-xxxxxxxxxxxxxxxx/xxxxxxxxxx";

        public BannerView bannerView;
        public InterstitialAd interstitial;
        private RewardBasedVideoAd rewardBasedVideo;
        public bool isTop = true;
        private bool m_IsAdsLoadFailed;
        private int count;

        public NativeExpressAdView nativeExpressAdView;
        public TypeVideoAds typeOfReward;
        public CarShopItem item;

        static AdmobController _instance;
        public static AdmobController instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<AdmobController>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }

        void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
                if (transform.parent == null)
                {
                    DontDestroyOnLoad(this);
                }
            }
            else if (this != _instance)
            {
                Destroy(this.gameObject);
            }
        }

        public void Play()
        {
        }

        // Use this for initialization
        void Start()
        {
            if ((bool)Profile.Instance.IsRemoveAds)
            {

                return;
            }
            else
            {
                this.RequestBanner();
                this.RequestInterstitial();
                RequestNativeExpressAdView();
                this.InitRewardVideoAds();
                count = 0;
            }


        }

        void InitRewardVideoAds()
        {
            // Get singleton reward based video ad reference.
            this.rewardBasedVideo = RewardBasedVideoAd.Instance;

            // Called when an ad request has successfully loaded.
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            // Called when an ad request failed to load.
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            // Called when an ad is shown.
            rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
            // Called when the ad starts to play.
            rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
            // Called when the user should be rewarded for watching a video.
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            // Called when the ad is closed.
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            // Called when the ad click caused the user to leave the application.
            rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

            this.RequestRewardedVideo();
        }

        private void RequestRewardedVideo()
        {
            string adUnitId;
#if UNITY_ANDROID
            adUnitId = androidRewardVideoID;
#elif UNITY_IPHONE
            adUnitId = iosRewardVideoID;
#else
            adUnitId = "unexpected_platform";
#endif

            string AD_UNIT_ID = adUnitId;
            AdRequest request = new AdRequest.Builder().Build();
            rewardBasedVideo.LoadAd(request, AD_UNIT_ID);
        }

        public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
        }



        public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            MonoBehaviour.print(
                "HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
        }

        public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
        }

        public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
        }

        public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
            this.RequestRewardedVideo();
        }

        public void HandleRewardBasedVideoRewarded(object sender, Reward args)
        {
            NotifyInfo _notifyInfo = NotifyInfo.Instance;
            if (typeOfReward == TypeVideoAds.AdsReReward || typeOfReward == TypeVideoAds.AdsRewardCoin)
            {
                BattleManager.Instance.playerInfo.AddCoin(100, true, false);
                _notifyInfo.SetInfo("You got", 100.ToString(), "coins.", true, true);
                AchievementControl.instance.ReportValueAchievement(AchievementCategory.WatchVideoAds, 1, true);
            }
            else if(typeOfReward == TypeVideoAds.AdsRewardKey)
            {
                BattleManager.Instance.playerInfo.AddKey(1);
                _notifyInfo.SetInfo("You got", 1.ToString(), "tank of gas.", true, true);
                AchievementControl.instance.ReportValueAchievement(AchievementCategory.WatchVideoAds, 1, true);
            }
            else if(typeOfReward == TypeVideoAds.AdsRewardCar)
            {
                AchievementControl.instance.ReportValueAchievement(AchievementCategory.WatchVideoAds, 1, true);
                SpecialConditionData.s_Instance.SubmitData(ConditionType.Ads, 1);
            }
            else if(typeOfReward == TypeVideoAds.AdsRewardEnergy)
            {
                MainMenu.Instance.worldBossPanel.popupEnergy.PurchaseSuccessedByVideoAds();
            }
            if(item)
            {
                PlayerPrefs.SetString("lastimewatch", System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
                item.Submit().SetTimeValue(5, 0);
                if (item.watchVideo)
                    item.watchVideo.interactable = false;
                item.UpdateProgressBar();
            }  
        }

        public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
        }

        public bool CheckLoadRewardVideo()
        {
            if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
            {
                return true;
            }
            return false;
        }

        public void ShowRewardVideo()
        {
            rewardBasedVideo.Show();
        }

        public void ShowRewardVideo(TypeVideoAds id , CarShopItem item = null)
        {
            rewardBasedVideo.Show();
            typeOfReward = id;
            this.item = item;

        }



        public void showBanner()
        {
            if (bannerView != null)
            {
                bannerView.Show();
            }
        }

        public void showInterstitial()
        {

            this.ShowInterstitial();

        }

        public void hideBanner()
        {
            if (bannerView != null)
            {
                bannerView.Hide();
            }
        }

        public void ShowNativeExpress()
        {

        }

        public void HideNativeExpress()
        {

        }


        public void CountInterstitial()
        {
            count++;
            if (count % 3 == 0)
            {
                ShowInterstitial();
            }
        }

        public void RequestBanner()
        {
#if UNITY_ANDROID
            string adUnitId = androidBanerID;
#elif UNITY_IPHONE
            string adUnitId = iosBanerID;
#else
            string adUnitId = "unexpected_platform";
#endif
            if (isTop)
            {
                this.bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
            }
            else
            {
                this.bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
            }

            this.bannerView.LoadAd(this.createAdRequest());

        }

        private void RequestInterstitial()
        {
#if UNITY_ANDROID
            string adUnitId = androidInterstitialID;
#elif UNITY_IOS
            string adUnitId = iosInterstitialID;
#else
            string adUnitId = "unexpected_platform";
#endif
            // Khoi tao InterstitialAd
            if (this.interstitial != null)
            {
                this.interstitial.Destroy();
            }
            this.interstitial = new InterstitialAd(adUnitId);
            this.interstitial.OnAdLoaded += HandleInterstitialLoaded;
            this.interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
            this.interstitial.OnAdClosed += HandleInterstitialClosed;



            // Nap ung dung vao
            this.interstitial.LoadAd(this.createAdRequest());
        }

        public void RequestNativeExpressAdView()
        {
        }

        private AdRequest createAdRequest()
        {
            return new AdRequest
                .Builder()
                .AddTestDevice("SIMULATOR")
                .AddKeyword("game")
                .Build();

        }

        private void ShowInterstitial()
        {
            Debug.Log("Interstitial loaded." + interstitial.IsLoaded());
            if (interstitial.IsLoaded())
            {
                Debug.Log("Interstitial Show.");
                interstitial.Show();
            }
            else if (m_IsAdsLoadFailed)
            {
                RequestInterstitial();
                MonoBehaviour.print("Interstitial is not ready yet.");
            }
        }

        //////////////////////ADVERTISER BANER EVENT HANDLERS//////////////////////

        public void HandleAdLoaded(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleAdLoaded event received.");
        }

        public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            MonoBehaviour.print(
                "HandleFailedToReceiveAd event received with message: "
                                + args.Message);
        }

        public void HandleAdOpened(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleAdOpened event received");
        }

        void HandleAdClosing(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleAdClosing event received");
        }

        public void HandleAdClosed(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleAdClosed event received");
        }

        public void HandleAdLeftApplication(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleAdLeftApplication event received");
        }


        //////FULL

        public void HandleInterstitialLoaded(object sender, EventArgs args)
        {
            m_IsAdsLoadFailed = false;
            MonoBehaviour.print("HandleInterstitialLoaded event received.");
        }

        public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            m_IsAdsLoadFailed = true;
            MonoBehaviour.print(
                "HandleInterstitialFailedToLoad event received with message: "
                                + args.Message);
        }

        public void HandleInterstitialOpened(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleInterstitialOpened event received");
        }

        void HandleInterstitialClosing(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleInterstitialClosing event received");
        }

        public void HandleInterstitialClosed(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleInterstitialClosed event received");
            this.RequestInterstitial();
        }

        public void HandleInterstitialLeftApplication(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleInterstitialLeftApplication event received");
        }

    }

}
