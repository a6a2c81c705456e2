/*
 * Handles Google Play Games sign-in and leaderboard access, together with AdMob banner and
 * interstitial ads. SignIn configures and activates the Play Games platform, and the sign-in
 * result cached in m_IsSignedIn gates score reporting and leaderboard display. The interstitial is
 * rebuilt and reloaded after each close through its OnAdClosed subscription. ShowInterstitial
 * shows it only once at least three calls have built up since the last showing. The banner methods
 * expect RequestBanner to have created the view first.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GoogleMobileAds.Api;
using GoogleMobileAds.Android;


[Prefab("GPGSManager", true)]
public class GPGSManager : Singleton<GPGSManager>
{
    BannerView m_BannerView;

    InterstitialAd m_Interstitial;

    string m_BannerId = "";

    string m_InterstitialId = "";

    string m_LeaderboardId = "YOUR_LEADERBOARD_ID";

    /// <summary>
    /// Counts calls to ShowInterstitial since the last ad was shown.
    /// </summary>
    int m_CounterInterstitial;

    /// <summary>
    /// Holds the cached result of the last authentication; it stays false until SignInCallback
    /// reports success.
    /// </summary>
    bool m_IsSignedIn = false;

    void Start()
    {
        m_CounterInterstitial = 0;
    }

    public void SignIn()
    {
        // Saved-games support is enabled in the client configuration, which must be set before
        // Activate.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.EnableSavedGames ()
            .Build();

		PlayGamesPlatform.InitializeInstance (config);
        Debug.Log("Init GPGS");
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate makes Play Games the Social.Active platform, so the Social calls below go to
        // Google Play Games.
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate(SignInCallback);
    }

    public bool IsSignIn()
    {
        return m_IsSignedIn;
    }

    void SignInCallback(bool success)
    {
        Debug.Log("SignInCallback " + success);
        m_IsSignedIn = success;
    }

    public void ReportScore(int bestScore)
    {
        // While signed out, scores are dropped, not queued.
        if (!m_IsSignedIn)
        {
            return;
        }

        Social.ReportScore(bestScore, m_LeaderboardId, (bool success) =>
        {
            Debug.Log("ReportScore: " + success);
        });
    }

    public void ShowLeaderboard()
    {
        // When signed out, this call only starts sign-in; the leaderboard opens on a later call
        // after sign-in succeeds.
        if (!m_IsSignedIn)
        {
            SignIn();
        }
        else
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(m_LeaderboardId);
        }
    }

    #region QC

    public void RequestBanner()
    {
        Debug.Log("RequestBanner");
        // Creates a standard banner anchored to the bottom of the screen and loads it right away.
        m_BannerView = new BannerView(m_BannerId, AdSize.Banner, AdPosition.Bottom);
        m_BannerView.LoadAd(CreateAdRequest());
    }

    public void RequestInterstitial()
    {
        Debug.Log("RequestInterstitial");
        // The previous interstitial is destroyed before a new one replaces it, since an
        // interstitial object shows only one ad.
        if (m_Interstitial != null)
        {
            m_Interstitial.Destroy();
        }
        m_Interstitial = new InterstitialAd(m_InterstitialId);
        // Closing the ad triggers HandleInterstitialClosed, which requests the next one.
        m_Interstitial.OnAdClosed += HandleInterstitialClosed;
        m_Interstitial.LoadAd(CreateAdRequest());
    }

    public AdRequest CreateAdRequest()
    {
        // Every banner and interstitial request carries the same keyword, gender, child-directed
        // flag and background colour extra.
        return new AdRequest.Builder()
         .AddKeyword("GAME")
         .SetGender(Gender.Male)
         .TagForChildDirectedTreatment(false)
         .AddExtra("color_bg", "9B30FF")
         .Build();
    }

    public void ShowInterstitial()
    {
        Debug.Log("ShowInterstitial");
        // Example: calls 1 and 2 skip; on call 3 the ad shows if it is loaded, and the counter
        // resets to 0. If it is not loaded, the counter keeps growing, so the next call with a
        // loaded ad shows it.
        m_CounterInterstitial += 1;
        if (m_CounterInterstitial >= 3  && m_Interstitial.IsLoaded())
        {
            m_CounterInterstitial = 0;
            m_Interstitial.Show();
        }
        else
        {
            print("Interstitial is not ready yet.");
        }
    }

    public void RandomIntersitital()
    {
        // Range with ints excludes 20, giving 0 to 19; the ten odd values give a one-in-two chance
        // to call ShowInterstitial, which still applies its own counter.
        int randomValue = UnityEngine.Random.Range(0, 20);
        if (randomValue % 2 == 1)
        {
            GPGSManager.Instance.ShowInterstitial();
        }
    }

    public void ShowBanner()
    {
        m_BannerView.Show();
    }

    public void HideBanner()
    {
        m_BannerView.Hide();
    }

    /// <summary>
    /// Tears down both ads; RequestBanner and RequestInterstitial must have run first.
    /// </summary>
    public void Destroy()
    {
        m_BannerView.Destroy();
        m_Interstitial.Destroy();
    }

    #endregion

    #region BANNER_CALLBACK_HANDLERS

    /// <summary>
    /// Banner event handlers that only log.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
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

    #endregion

    #region INTERSITIAL_CALLBACK_HANDLERS

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosing event received");
    }

    /// <summary>
    /// Reloads at once so that an ad is ready for the next ShowInterstitial.
    /// </summary>
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosed event received");
        RequestInterstitial();
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");
    }

    #endregion
}
