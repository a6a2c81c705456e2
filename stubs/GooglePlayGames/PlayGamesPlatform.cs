// Stand-in for Google Play Games for Unity (GooglePlayGames): signs in the one local player of the Social stand-in.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();

		public bool IsRequestingEmail { get; private set; }
		public bool EnableSavedGames { get; private set; }

		public class Builder
		{
			bool m_Email, m_SavedGames;

			public Builder RequestEmail()
			{
				m_Email = true;
				return this;
			}

			public Builder EnableSavedGames()
			{
				m_SavedGames = true;
				return this;
			}

			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration { IsRequestingEmail = m_Email, EnableSavedGames = m_SavedGames };
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		static PlayGamesPlatform s_Instance;

		static PlayGamesPlatform()
		{
			Engine.Resetting += () =>
			{
				s_Instance = null;
				DebugLogEnabled = false;
			};
		}

		PlayGamesClientConfiguration m_Config;

		PlayGamesPlatform(PlayGamesClientConfiguration config)
		{
			m_Config = config;
		}

		protected override string Name => "PlayGames";

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance => s_Instance ??= new PlayGamesPlatform(PlayGamesClientConfiguration.DefaultConfiguration);

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			if (s_Instance != null)
			{
				Debug.LogWarning("PlayGamesPlatform already initialized. Ignoring this call.");
				return;
			}
			s_Instance = new PlayGamesPlatform(configuration);
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public void Authenticate(Action<bool> callback) => localUser.Authenticate(callback);

		/// <summary>Null unless signed in with the email scope requested.</summary>
		public string GetUserEmail()
		{
			if (!localUser.authenticated || !m_Config.IsRequestingEmail)
			{
				Debug.LogWarning("GetUserEmail: not signed in, or the email scope was not requested");
				return null;
			}
			// The address is built from the local user's name; the plugin returns the signed-in
			// account's email.
			return localUser.userName.ToLowerInvariant() + "@localhost";
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			bool ok = IncrementSteps(achievementID, steps);
			Engine.Post(() => callback?.Invoke(ok));
		}

		public void ShowLeaderboardUI(string leaderboardId) => ShowLeaderboard(leaderboardId);
	}
}
