/*
 * Keeps one persistent analytics object and forwards screens, events, social actions and
 * exceptions to a GoogleAnalyticsV4 component, sending enum values by their names. The first
 * instance survives scene loads and later copies destroy themselves. Some events attach the
 * player's level from BattleManager, or zero when none exists.
 */
using UnityEngine;

public class GoogleAnalyticsControl : MonoBehaviour
{
	public static GoogleAnalyticsControl instance;

	public GoogleAnalyticsV4 analytics;

	/// <summary>
	/// A duplicate returns before the lookup, so it never touches analytics; the kept instance uses
	/// an assigned component, else one on its object, else adds one.
	/// </summary>
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (instance != this)
		{
			Destroy(gameObject);
			return;
		}
		if (analytics == null)
		{
			analytics = GetComponent<GoogleAnalyticsV4>();
		}
		if (analytics == null)
		{
			analytics = gameObject.AddComponent<GoogleAnalyticsV4>();
		}
	}

	/// <summary>
	/// Start runs after Awake, so analytics is already set when the session starts.
	/// </summary>
	void Start()
	{
		analytics.StartSession();
	}

	/// <summary>
	/// Returns zero when no BattleManager exists, so calls made before a battle still log a level.
	/// </summary>
	int GetLevel()
	{
		if (BattleManager.m_Instance == null)
		{
			return 0;
		}
		return BattleManager.m_Instance.GetPlayerLevel();
	}

	public void LogScreen(ScreenLog screen)
	{
		analytics.LogScreen(screen.ToString());
	}

	public void LogEvent(TypeAnalyticsEvent type, string action)
	{
		analytics.LogEvent(type.ToString(), action, string.Empty, 0);
	}

	public void LogEvent(TypeAnalyticsEvent type, string action, string label, long value)
	{
		analytics.LogEvent(type.ToString(), action, label, value);
	}

	/// <summary>
	/// The label names the level and the value repeats it: level 7 logs label "Level 7" with value
	/// 7.
	/// </summary>
	public void LogEventHaveLevel(TypeAnalyticsEvent type, string action)
	{
		int level = GetLevel();
		analytics.LogEvent(type.ToString(), action, "Level " + level, level);
	}

	public void LogLevel(int level)
	{
		analytics.LogEvent("Level", "Level up", "Level " + level, level);
	}

	/// <summary>
	/// Boss numbers are shown one-based, so index 0 logs "Boss 1"; the value is the player level.
	/// </summary>
	public void LogBoss(int boss)
	{
		analytics.LogEvent("Boss", "Boss destroyed", "Boss " + (boss + 1), GetLevel());
	}

	/// <summary>
	/// Social logs pass the app's bundle identifier as the target.
	/// </summary>
	public void LogSocialClickRateApp()
	{
		analytics.LogSocial("Store", "Rate", Application.identifier);
	}

	public void LogSocialShareFB()
	{
		analytics.LogSocial("Facebook", "Share", Application.identifier);
	}

	public void LogSocialShareTwitter()
	{
		analytics.LogSocial("Twitter", "Share", Application.identifier);
	}

	public void LogCrashString(string description, bool isFatal)
	{
		analytics.LogException(description, isFatal);
	}
}

/// <summary>
/// Screen names for LogScreen; each value's name is the string sent.
/// </summary>
public enum ScreenLog
{
	GamePlay,
	UpgradeCar,
	UpgradeDrone,
	CarGallery,
	ShopItem,
	ScreenDaily,
	DiceRotateLucky,
	EventChristmas,
	BossFighter,
	Info,
}

/// <summary>
/// Event categories; each value's name becomes the category string sent.
/// </summary>
public enum TypeAnalyticsEvent
{
	AssetbundleLoad,
	RoadPlay,
	CarPlay,
	CarUnlock,
	CarUpgrade,
	DroneUpgrade,
	DroneUsing,
	BoosterBuy,
	BoosterUse,
	FightBoss,
	GoldBuySuccess,
	KeyBuySuccess,
	PurchaseEnergy,
	BundlePackSuccess,
	SpecialPackPurchaseSuccess,
	ExtraItemBuySuccess,
	VideoAdsReward,
	DailyReward,
	LuckyWheel,
	LottoReward,
	CardFlip,
	AchievementReward,
	RewardGiftEndMission,
	RedeemCode,
	OtherLog,
}
