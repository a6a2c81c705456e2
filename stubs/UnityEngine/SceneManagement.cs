// Stand-in for the Unity engine's SceneManager. The host registers each scene of the build, in build order, as code
// that puts its objects together; loading drops every object not kept by DontDestroyOnLoad and builds the new one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	public struct Scene
	{
		internal readonly int m_Handle;
		internal Scene(int handle) { m_Handle = handle; }
		public string name { get { return m_Handle == SceneManager.s_LoadedHandle ? SceneManager.s_LoadedName : m_Handle == Engine.DontDestroyScene ? "DontDestroyOnLoad" : string.Empty; } }
	}

	public static class SceneManager
	{
		internal static readonly List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
		internal static string s_LoadedName = string.Empty;
		internal static int s_LoadedHandle = -2;

		public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

		/// <summary>The build settings: the host adds each scene by name, in build order, with the code that builds it.</summary>
		public static void Register(string name, Action build)
		{
			s_Scenes.RemoveAll(s => s.Key == name);
			s_Scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		public static Scene GetActiveScene() { return new Scene(s_LoadedHandle); }

		public static void LoadScene(int sceneBuildIndex) { LoadScene(s_Scenes[sceneBuildIndex].Key); }
		public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			if (!s_Scenes.Any(s => s.Key == sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return op;
			}
			Engine.Post(() =>
			{
				LoadNow(sceneName);
				op.isDone = true;
			});
			return op;
		}

		/// <summary>Loads the named scene at once (the host's first load).</summary>
		public static void LoadNow(string sceneName)
		{
			Action build = s_Scenes.First(s => s.Key == sceneName).Value;
			Engine.UnloadScene();
			s_LoadedName = sceneName;
			s_LoadedHandle = Engine.CurrentScene;
			Engine.Suspend();
			List<GameObject> before = Engine.LiveObjects().ToList();
			try
			{
				build();
			}
			finally
			{
				Engine.Resume(Engine.LiveObjects().Except(before));
			}
			Debug.Log("Scene loaded: " + sceneName);
			sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
		}

		internal static void ResetLoaded()
		{
			s_LoadedName = string.Empty;
			s_LoadedHandle = -2;
		}
	}
}
