using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IAPGame;
using PlayFab;
using Plugin;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Start
{
	/// <summary>
	/// What the Unity player and the project settings do for the game: layers, physics, the build's scenes and the
	/// first load.
	/// </summary>
	public static class Host
	{
		static bool s_Configured;

		public static void Configure()
		{
			if (s_Configured)
				return;
			s_Configured = true;
			LayerMask.SetLayerName(8, "Player");
			LayerMask.SetLayerName(9, "Enemy");
			LayerMask.SetLayerName(10, "Bullet");
			LayerMask.SetLayerName(11, "Pickup");
			LayerMask.SetLayerName(12, "Chopper");
			LayerMask.SetLayerName(13, "BulletDrone");
			LayerMask.SetLayerName(14, "BulletTurret");
			SceneManager.Register(SceneName.MainMenu.ToString(), Scenes.MainMenu);
			SceneManager.Register(SceneName.InGame.ToString(), Scenes.InGame);
			SceneManager.Register(SceneName.Road.ToString(), Scenes.Road);
			SceneManager.Register(SceneName.UpgradeCar.ToString(), Scenes.UpgradeCar);
			SceneManager.Register(SceneName.Drone.ToString(), Scenes.Drone);
		}

		/// <summary>Starts the game as the player does: build index 0, then frames until the main menu shows.</summary>
		public static bool Boot(int maxFrames = 600)
		{
			Configure();
			Engine.Run(() => SceneManager.LoadNow(SceneName.MainMenu.ToString()));
			return Engine.RunUntil(InMainMenu, maxFrames);
		}

		/// <summary>
		/// The title's other players, as its server holds them: two rivals on every leaderboard (the start only; tests add
		/// their own).
		/// </summary>
		public static void SeedPlayers()
		{
			PlayFabServerStandIn.AddPlayer("RoadKing", new Dictionary<string, int>
				{ { "Highscore", 1500 }, { "HighscoreWeekly", 900 }, { "ScoreDaily", 300 }, { "HalloweenEvent", 700 }, { "Networth", 5000 } });
			PlayFabServerStandIn.AddPlayer("Slowpoke", new Dictionary<string, int>
				{ { "Highscore", 50 }, { "HighscoreWeekly", 40 }, { "ScoreDaily", 20 }, { "HalloweenEvent", 10 }, { "Networth", 50 } });
		}

		/// <summary>The splash has gone and the main menu panel is up.</summary>
		public static bool InMainMenu()
		{
			MainMenu menu = MainMenu.Instance;
			return menu && menu.isActiveAndEnabled && !global::MainMenu.checkSplashScreen && !menu.splashScreen.activeSelf && menu.PanelMainMenu.activeInHierarchy;
		}

		public static Type GameType(string name)
		{
			return typeof(MainMenu).Assembly.GetTypes().FirstOrDefault(t => t.Name == name) ?? typeof(Engine).Assembly.GetTypes().FirstOrDefault(t => t.Name == name);
		}

		/// <summary>The live instance of a component type: an active one first, else one on an inactive object.</summary>
		public static Object Live(Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type))
				return null;
			Object active = Object.FindObjectOfType(type);
			return active ? active : Resources.FindObjectsOfTypeAll(type).FirstOrDefault();
		}

		public static GameObject FindObject(string name)
		{
			return Resources.FindObjectsOfTypeAll<GameObject>().FirstOrDefault(g => g.name == name);
		}

		public static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}
	}
}
