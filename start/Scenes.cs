using IAPGame;
using Plugin;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Start
{
	/// <summary>
	/// The build's scenes: the objects each holds, in the order the project's script execution order wakes them.
	/// </summary>
	public static class Scenes
	{
		static Camera MainCamera(SceneBuilder scene)
		{
			Camera camera = scene.Add<Camera>();
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0f, 0f, -10f);
			scene.Add<EventSystem>();
			return camera;
		}

		public static void MainMenu()
		{
			SceneBuilder scene = new SceneBuilder();
			MainCamera(scene);
			scene.Add<GoogleAnalyticsControl>();
			scene.Add<DataManager>();
			scene.Add<FirebaseManager>();
			scene.Add<BackupManager>();
			scene.Add<AssetBundleManager>();
			BattleManager battle = scene.Add<BattleManager>();
			battle.playerInfo = scene.Add<PlayerInfo>(battle.gameObject);
			battle.resources = scene.Add<ResourceManager>(battle.gameObject);
			scene.Add<SoundManager>();
			scene.Add<PlayFabsControl>();
			scene.Add<FacebookManager>();
			GameServiceController services = scene.Add<GameServiceController>();
			services.googlePlayService = scene.Add<GooglePlayServices>(services.gameObject);
			scene.Add<AdmobController>();
			scene.Add<UnityAdsControl>();
			scene.Add<IAPController>();
			scene.Add<NotifyInfo>();
			scene.Add<AchievementControl>();
			scene.Add<EventController>();
			scene.Add<CardHandle>();
			scene.Add<ExtraItemController>();
			scene.Add<SpecialConditionData>();
			scene.Add<TimeDailyRuntime>();
			scene.Add<KeyLifeRuntime>();
			LocalNotificationController notifications = scene.Add<LocalNotificationController>();
			notifications.localNotificationAndroid = scene.Add<LocalNotificationAndroid>(notifications.gameObject);
			scene.Add<CrossPromotionController>();
			scene.Add<WorldBossController>();
			scene.Add<BundlePackConfig>();
			scene.Add<SpecialPackConfig>();
			scene.Add<UITopPlayerInfo>();
			scene.Add<LeaderBoard>(false);
			global::MainMenu menu = scene.Add<global::MainMenu>();
			LoadingSplash splash = scene.Child<LoadingSplash>(menu, "splashScreen", false);
			menu.splashScreen = splash.gameObject;
			scene.Active(typeof(CarShowMainMenu), typeof(WorldBossButton));
			scene.Fill();
			menu.PanelMainMenu.SetActive(false);
			splash.lstObjectAction = new[] { menu.PanelMainMenu, menu.carCharacter };
		}

		public static void InGame()
		{
			SceneBuilder scene = new SceneBuilder();
			MainCamera(scene);
			scene.Fill();
		}

		public static void Road()
		{
			SceneBuilder scene = new SceneBuilder();
			MainCamera(scene);
			scene.Add<GlobalMap>();
			scene.Fill();
		}

		public static void UpgradeCar()
		{
			SceneBuilder scene = new SceneBuilder();
			MainCamera(scene);
			scene.Add<Upgrade>();
			scene.Fill();
		}

		public static void Drone()
		{
			SceneBuilder scene = new SceneBuilder();
			MainCamera(scene);
			scene.Add<UpgradeDrone>();
			scene.Fill();
		}
	}
}
