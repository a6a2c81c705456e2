// Stand-in for the Firebase App SDK for Unity (Firebase, Firebase.Unity.Editor): one default app whose dependencies are always available.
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
