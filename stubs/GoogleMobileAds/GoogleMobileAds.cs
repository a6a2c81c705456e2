// Stand-in for the Google Mobile Ads Unity plugin, pre-v5 API (GoogleMobileAds.Api): shows nothing; a rewarded video plays to the end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Only Male exists in this stub; the plugin's Gender enum also has Unknown and Female.
	/// </summary>
	public enum Gender
	{
		Male
	}

	/// <summary>
	/// Only Top and Bottom exist in this stub; the plugin's AdPosition also has corner and centre
	/// positions.
	/// </summary>
	public enum AdPosition
	{
		Top,
		Bottom
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);
		public static readonly AdSize SmartBanner = new AdSize(0, 0, true);

		public AdSize(int width, int height) : this(width, height, false)
		{
		}

		AdSize(int width, int height, bool smart)
		{
			Width = width;
			Height = height;
			IsSmartBanner = smart;
		}

		public int Width { get; }
		public int Height { get; }
		public bool IsSmartBanner { get; }
	}

	public class AdRequest
	{
		public List<string> TestDevices { get; } = new List<string>();
		public HashSet<string> Keywords { get; } = new HashSet<string>();
		public Gender? Gender { get; private set; }
		public bool? TagForChildDirectedTreatment { get; private set; }
		public Dictionary<string, string> Extras { get; } = new Dictionary<string, string>();

		public class Builder
		{
			readonly AdRequest m_Request = new AdRequest();

			public Builder AddTestDevice(string deviceId)
			{
				m_Request.TestDevices.Add(deviceId);
				return this;
			}

			public Builder AddKeyword(string keyword)
			{
				m_Request.Keywords.Add(keyword);
				return this;
			}

			public Builder SetGender(Gender gender)
			{
				m_Request.Gender = gender;
				return this;
			}

			public Builder TagForChildDirectedTreatment(bool tag)
			{
				m_Request.TagForChildDirectedTreatment = tag;
				return this;
			}

			public Builder AddExtra(string key, string value)
			{
				m_Request.Extras[key] = value;
				return this;
			}

			/// <summary>
			/// Build returns the same request object every time, so builder calls made after Build
			/// also change requests already handed out; the plugin's Build makes a new request.
			/// </summary>
			public AdRequest Build() => m_Request;
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	/// <summary>Shared load logic: a request for a unit id loads on the next frame; an empty id fails.</summary>
	public abstract class AdBase
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		protected bool m_Loaded, m_Destroyed;

		protected void Load(AdRequest request, string adUnitId)
		{
			Engine.Post(() =>
			{
				if (m_Destroyed)
				{
					return;
				}
				if (request == null || string.IsNullOrEmpty(adUnitId))
				{
					OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Invalid request: empty ad unit id" });
					return;
				}
				m_Loaded = true;
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			});
		}

		protected void RaiseOpening() => OnAdOpening?.Invoke(this, EventArgs.Empty);

		protected void RaiseClosed() => OnAdClosed?.Invoke(this, EventArgs.Empty);
	}

	public class BannerView : AdBase
	{
		readonly string m_AdUnitId;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			m_AdUnitId = adUnitId;
			Size = adSize;
			Position = position;
		}

		public AdSize Size { get; }
		public AdPosition Position { get; }
		/// <summary>Whether the banner would be on screen (stand-in only).</summary>
		public bool IsShown { get; private set; }

		public void LoadAd(AdRequest request)
		{
			IsShown = true;
			Load(request, m_AdUnitId);
		}

		public void Show() => IsShown = !m_Destroyed;

		public void Hide() => IsShown = false;

		public void Destroy()
		{
			m_Destroyed = true;
			IsShown = false;
		}
	}

	public class InterstitialAd : AdBase
	{
		readonly string m_AdUnitId;

		public InterstitialAd(string adUnitId)
		{
			m_AdUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request) => Load(request, m_AdUnitId);

		public bool IsLoaded() => m_Loaded && !m_Destroyed;

		/// <summary>Opens and closes on the next frame; the ad is used up.</summary>
		public void Show()
		{
			if (!IsLoaded())
			{
				Debug.Log("[AdMob] interstitial not loaded");
				return;
			}
			m_Loaded = false;
			Debug.Log("[AdMob] interstitial shown");
			Engine.Post(() =>
			{
				RaiseOpening();
				RaiseClosed();
			});
		}

		public void Destroy()
		{
			m_Destroyed = true;
			m_Loaded = false;
		}
	}

	public class RewardBasedVideoAd : AdBase
	{
		static RewardBasedVideoAd s_Instance;

		static RewardBasedVideoAd()
		{
			Engine.Resetting += () => s_Instance = null;
		}

		public static RewardBasedVideoAd Instance => s_Instance ??= new RewardBasedVideoAd();

		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;

		RewardBasedVideoAd()
		{
		}

		public void LoadAd(AdRequest request, string adUnitId) => Load(request, adUnitId);

		public bool IsLoaded() => m_Loaded;

		/// <summary>Plays the loaded video to the end on the next frame; the video is used up until loaded again.</summary>
		public void Show()
		{
			if (!m_Loaded)
			{
				Debug.Log("[AdMob] rewarded video not loaded");
				return;
			}
			m_Loaded = false;
			Debug.Log("[AdMob] rewarded video shown");
			Engine.Post(() =>
			{
				RaiseOpening();
				OnAdStarted?.Invoke(this, EventArgs.Empty);
				// The reward here is always type "Reward" with amount 1; the plugin reports the
				// reward type and amount set up for the ad unit.
				OnAdRewarded?.Invoke(this, new Reward { Type = "Reward", Amount = 1 });
				RaiseClosed();
			});
		}
	}

	/// <summary>
	/// This class is empty in the stub, unlike the plugin's class, which has a constructor, ad
	/// loading and ad events.
	/// </summary>
	public class NativeExpressAdView
	{
	}
}

namespace GoogleMobileAds.Android
{
	/// <summary>Android bridge class names of the plugin.</summary>
	public static class Utils
	{
		public const string RewardBasedVideoClassName = "com.google.unity.ads.RewardBasedVideo";
	}
}
