// Stand-in for the Firebase App SDK for Unity (Firebase, Firebase.Unity.Editor, Firebase.Extensions): one default app whose dependencies are always available; continuations on the main thread run in the next frame.
using System;
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus
	{
		Available,
		UnavailableOther
	}

	public sealed class AppOptions
	{
		public string StorageBucket { get; set; } = string.Empty;
		public Uri DatabaseUrl { get; set; }
	}

	public sealed class FirebaseApp
	{
		static FirebaseApp s_Default;

		static FirebaseApp()
		{
			UnityEngine.Engine.Resetting += () => s_Default = null;
		}

		FirebaseApp()
		{
		}

		public static FirebaseApp DefaultInstance
		{
			get { return s_Default ??= new FirebaseApp(); }
		}

		public AppOptions Options { get; } = new AppOptions();

		/// <summary>
		/// Always Available in this stub; the real SDK checks the device, such as Google Play
		/// services on Android, and can report an Unavailable status.
		/// </summary>
		public static DependencyStatus CheckDependencies()
		{
			return DependencyStatus.Available;
		}

		public static Task FixDependenciesAsync()
		{
			return Task.CompletedTask;
		}
	}
}

namespace Firebase.Unity.Editor
{
	public static class FirebaseEditorExtensions
	{
		public static void SetEditorDatabaseUrl(this FirebaseApp app, string databaseUrl)
		{
			app.Options.DatabaseUrl = new Uri(databaseUrl);
		}
	}
}

namespace Firebase.Extensions
{
	public static class TaskExtension
	{
		public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
		{
			var done = new TaskCompletionSource<bool>();
			task.ContinueWith(t => UnityEngine.Engine.Post(() =>
			{
				continuation(t);
				done.SetResult(true);
			}));
			return done.Task;
		}
	}
}
