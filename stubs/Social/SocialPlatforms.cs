// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms, GameCenter): one local player, achievements and scores kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform s_Active;

		static Social()
		{
			Engine.Resetting += () => s_Active = null;
		}

		public static ISocialPlatform Active
		{
			// No platform set gives the in-memory Local platform. It is made on first use and
			// dropped when the engine resets.
			get { return s_Active ??= new Local(); }
			set { s_Active = value; }
		}

		public static ILocalUser localUser => Active.localUser;

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);

		public static void LoadAchievements(Action<IAchievement[]> callback) => Active.LoadAchievements(callback);

		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);

		public static ILeaderboard CreateLeaderboard() => Active.CreateLeaderboard();

		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();

		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadScores(ILeaderboard board, Action<bool> callback);
		ILeaderboard CreateLeaderboard();
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
		void Authenticate(ILocalUser user, Action<bool> callback);
	}

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
	}

	public interface IScore
	{
	}

	public interface ILeaderboard
	{
		string id { get; set; }
		IScore[] scores { get; }
		void LoadScores(Action<bool> callback);
	}

	public class LocalUser : ILocalUser
	{
		/// <summary>The one player of this device; the same for every platform.</summary>
		public const string LocalId = "local_player", LocalName = "Player";

		internal ISocialPlatform platform;

		public bool authenticated { get; internal set; }
		public string id => authenticated ? LocalId : string.Empty;
		public string userName => authenticated ? LocalName : string.Empty;
		/// <summary>The local player has no picture.</summary>
		public Texture2D image => null;

		public void Authenticate(Action<bool> callback) => (platform ?? Social.Active).Authenticate(this, callback);
	}

	public class Achievement : IAchievement
	{
		public string id { get; set; }
		public double percentCompleted { get; set; }
		public bool completed => percentCompleted >= 100.0;
		public DateTime lastReportedDate { get; internal set; }
		/// <summary>Steps added by incremental reports (Google Play Games).</summary>
		public int currentSteps { get; internal set; }

		public override string ToString() => $"{id} - {percentCompleted}% ({currentSteps} steps){(completed ? " completed" : "")}";
	}

	public class Score : IScore
	{
		public string leaderboardID { get; set; }
		public long value { get; set; }
		public string userID { get; internal set; }
		public int rank { get; internal set; }
		public DateTime date { get; internal set; }

		public override string ToString() => $"Rank: '{rank}' Value: '{value}' Category: '{leaderboardID}' PlayerID: '{userID}' Date: '{date}'";
	}

	public class Leaderboard : ILeaderboard
	{
		internal ISocialPlatform platform;

		public string id { get; set; }
		public IScore[] scores { get; internal set; } = new IScore[0];

		public void LoadScores(Action<bool> callback) => platform.LoadScores(this, callback);
	}

	/// <summary>
	/// The default platform. Every platform shares one local player and one store of achievements and
	/// best scores, kept in memory for the run.
	/// </summary>
	public class Local : ISocialPlatform
	{
		static readonly LocalUser s_User = new LocalUser();
		static readonly Dictionary<string, Achievement> s_Achievements = new Dictionary<string, Achievement>();
		static readonly Dictionary<string, Score> s_Scores = new Dictionary<string, Score>();

		static Local()
		{
			Engine.Resetting += () =>
			{
				s_User.authenticated = false;
				s_User.platform = null;
				s_Achievements.Clear();
				s_Scores.Clear();
			};
		}

		protected virtual string Name => "Local";

		public ILocalUser localUser
		{
			get
			{
				s_User.platform = this;
				return s_User;
			}
		}

		public void Authenticate(ILocalUser user, Action<bool> callback)
		{
			Engine.Post(() =>
			{
				s_User.authenticated = true;
				Debug.Log($"[{Name}] signed in as {s_User.userName} ({s_User.id})");
				callback?.Invoke(true);
			});
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = s_User.authenticated && !string.IsNullOrEmpty(achievementID);
			if (ok)
			{
				Achievement a = GetAchievement(achievementID);
				a.percentCompleted = Math.Max(a.percentCompleted, Math.Min(100.0, progress));
				a.lastReportedDate = DateTime.Now;
			}
			Engine.Post(() => callback?.Invoke(ok));
		}

		protected bool IncrementSteps(string achievementID, int steps)
		{
			if (!s_User.authenticated || string.IsNullOrEmpty(achievementID))
			{
				return false;
			}
			Achievement a = GetAchievement(achievementID);
			a.currentSteps += steps;
			a.lastReportedDate = DateTime.Now;
			return true;
		}

		static Achievement GetAchievement(string achievementID)
		{
			if (!s_Achievements.TryGetValue(achievementID, out Achievement a))
			{
				s_Achievements[achievementID] = a = new Achievement { id = achievementID };
			}
			return a;
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			IAchievement[] list = s_User.authenticated ? s_Achievements.Values.Select(Copy).ToArray() : new IAchievement[0];
			Engine.Post(() => callback?.Invoke(list));
		}

		static IAchievement Copy(Achievement a) => new Achievement { id = a.id, percentCompleted = a.percentCompleted, lastReportedDate = a.lastReportedDate, currentSteps = a.currentSteps };

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = s_User.authenticated && !string.IsNullOrEmpty(board);
			if (ok)
			{
				if (!s_Scores.TryGetValue(board, out Score best) || score > best.value)
				{
					s_Scores[board] = new Score { leaderboardID = board, value = score, userID = s_User.id, rank = 1, date = DateTime.Now };
				}
			}
			Engine.Post(() => callback?.Invoke(ok));
		}

		public void LoadScores(ILeaderboard board, Action<bool> callback)
		{
			// Unity's Leaderboard also has userScope, timeScope and range, which don't exist here.
			// Loading gives at most the one best score kept under the board's id.
			bool ok = s_User.authenticated && board != null && !string.IsNullOrEmpty(board.id);
			IScore[] list = ok && s_Scores.TryGetValue(board.id, out Score best) ? new IScore[] { best } : new IScore[0];
			Engine.Post(() =>
			{
				if (board is Leaderboard lb)
				{
					lb.scores = list;
				}
				callback?.Invoke(ok);
			});
		}

		public ILeaderboard CreateLeaderboard() => new Leaderboard { platform = this };

		public void ShowAchievementsUI()
		{
			if (!s_User.authenticated)
			{
				Debug.Log($"[{Name}] achievements UI not shown: not signed in");
				return;
			}
			Debug.Log($"[{Name}] achievements UI: {s_Achievements.Count} achievement(s)" + string.Concat(s_Achievements.Values.Select(a => "\n  " + a)));
		}

		public void ShowLeaderboardUI() => ShowLeaderboard(null);

		protected void ShowLeaderboard(string board)
		{
			if (!s_User.authenticated)
			{
				Debug.Log($"[{Name}] leaderboard UI not shown: not signed in");
				return;
			}
			IEnumerable<Score> shown = s_Scores.Values.Where(s => board == null || s.leaderboardID == board);
			Debug.Log($"[{Name}] leaderboard UI{(board == null ? " (all boards)" : " " + board)}" + string.Concat(shown.Select(s => "\n  " + s)));
		}

		protected static void ResetAchievements() => s_Achievements.Clear();
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform : Local
	{
		/// <summary>
		/// Reports and UI calls go to the in-memory store and the log, where Unity's
		/// GameCenterPlatform talks to Game Center and shows its screens. ResetAllAchievements here
		/// also clears achievements reported through any other platform, since all of them share
		/// one store.
		/// </summary>
		protected override string Name => "GameCenter";

		public static void ResetAllAchievements(Action<bool> callback)
		{
			ResetAchievements();
			Engine.Post(() => callback?.Invoke(true));
		}
	}
}
