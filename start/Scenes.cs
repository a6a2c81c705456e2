/*
 * Builds each scene of the build with a SceneBuilder in three steps. First, components are added
 * in wake order together with the links between them. Fill then fills the remaining serialized
 * fields and makes the game components they need. Finally, the code after Fill shapes what Fill
 * produced by reparenting parts, hiding panels, and adding children and listeners. A field
 * assigned before Fill keeps its value, since Fill only fills fields that are still null or
 * destroyed, unless inspector data names them. scene.Active must come before Fill, because Make
 * reads it when creating components. The private helpers build pieces several scenes share: the
 * camera, back key, car parts, shop panels and fades.
 */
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
		/// <summary>
		/// Every scene starts here, so each has a camera tagged MainCamera at z -10, looking toward
		/// objects at z 0, and an EventSystem for UI input.
		/// </summary>
		static Camera MainCamera(SceneBuilder scene)
		{
			Camera camera = scene.Add<Camera>();
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0f, 0f, -10f);
			scene.Add<EventSystem>();
			return camera;
		}

		/// <summary>The back key of a scene: the panels it checks, first open one wins, each named by its NameState.</summary>
		static FunctionButtonBack BackKey(SceneBuilder scene, params (GameObject panel, State state)[] panels)
		{
			// Every scene calls this after Fill, so nothing fills the back key again; its fields
			// are only what is set here, and its in-game list stays empty.
			FunctionButtonBack back = scene.Add<FunctionButtonBack>();
			back.ListStateObject = new GameObject[panels.Length];
			back.ListStateObjectInGame = new GameObject[0];
			for (int i = 0; i < panels.Length; i++)
			{
				back.ListStateObject[i] = panels[i].panel;
				// The NameState goes on the panel itself, so the panel at index i of
				// ListStateObject carries the State given with it.
				panels[i].panel.AddComponent<NameState>().state = panels[i].state;
			}
			return back;
		}

		/// <summary>The settings controls as the inspector wires them: each toggle and slider calls its handler.</summary>
		static void SettingControls(Setting setting)
		{
			// The handlers take no arguments, so the value each event passes is dropped. This runs
			// after Fill, which is what makes these toggles and sliders.
			setting.ToggleSound.onValueChanged.AddListener(on => setting.TurnOnOffSound());
			setting.ToggleMusic.onValueChanged.AddListener(on => setting.TurnOnOffMusic());
			setting.SliderSound.onValueChanged.AddListener(value => setting.SetVolumeSound());
			setting.SliderMusic.onValueChanged.AddListener(value => setting.SetVolumeMusic());
			setting.ToggleRandomRoad.onValueChanged.AddListener(on => setting.SetRandomRoad());
		}

		/// <summary>
		/// Each car's parts as its prefab holds them: each side's drone sprite and shadow under a holder, a sprite on
		/// every armour part, a muzzle under every main weapon.
		/// </summary>
		static void CarParts(CarModelGroup group)
		{
			foreach (CarModel car in group.carList)
			{
				// Drone sprites go in pairs. With four sprites, i = 0 makes droneLeft and sprites
				// 0 and 1 go under it; i = 2 makes droneRight and sprites 2 and 3 go under it. A
				// sixth sprite would also land under a holder named droneRight.
				for (int i = 0; i < car.droneSprite.Length; i++)
				{
					if (i % 2 == 0)
						new GameObject(i == 0 ? "droneLeft" : "droneRight").transform.SetParent(car.transform, false);
					// SetParent appends, so the car's last child is the holder just made. For odd
					// i it is still that holder, because the previous sprite went under the
					// holder, not under the car.
					car.droneSprite[i].transform.SetParent(car.transform.GetChild(car.transform.childCount - 1), false);
				}
				foreach (GameObject armor in car.armorLevel)
					armor.AddComponent<SpriteRenderer>();
				foreach (GameObject weapon in car.mainWeaponLevel)
					new GameObject("muzzle").transform.SetParent(weapon.transform, false);
			}
		}

		/// <summary>A shop in a closed panel (an inactive holder), with its fade (EffectPanel).</summary>
		static T ShopPanel<T>(SceneBuilder scene, Component parent, string name) where T : Component
		{
			// The holder is an inactive Transform child named after the panel, and the shop is an
			// active child under it, so showing the holder shows the shop. Callers reach the
			// holder through the shop's transform.parent.
			T shop = scene.Child<T>(scene.Child<Transform>(parent, name, false), typeof(T).Name);
			Fades(scene, shop.gameObject);
			return shop;
		}

		/// <summary>A panel's fade (EffectPanel) and its clips: FadeIn brings it to full size as it opens, FadeOut to nothing.</summary>
		static void Fades(SceneBuilder scene, GameObject panel)
		{
			// Passing the panel's own activeSelf stops Add from changing whether the panel is
			// shown.
			scene.Add<EffectPanel>(panel, panel.activeSelf);
			Animator clips = panel.AddComponent<Animator>();
			// This Animator keeps its clips as named actions on the panel's scale, with FadeIn as
			// the entry state.
			clips.EntryState = "FadeIn";
			clips.Clips["FadeIn"] = () => panel.transform.localScale = Vector3.one;
			clips.Clips["FadeOut"] = () => panel.transform.localScale = Vector3.zero;
		}

		/// <summary>The closed pickup shop: its panel (a UIPanel whose animator closes it), the shop under it, the price on its button.</summary>
		static GameObject PickupPanel(SceneBuilder scene, Component parent)
		{
			UIPanel panel = scene.Child<UIPanel>(parent, "panelPickup", false);
			// This Animator gets no clips.
			panel.gameObject.AddComponent<Animator>();
			PickupUpgrade shop = scene.Child<PickupUpgrade>(panel, "PickupUpgrade");
			// Set before Fill, so Fill keeps this panel in panelUI.
			shop.panelUI = panel;
			// The button and its price text are added by hand; Fill would only give a bare Button
			// placeholder with no price child.
			shop.BtUpgrade = scene.Child<UnityEngine.UI.Button>(shop, "BtUpgrade");
			scene.Child<UnityEngine.UI.Text>(shop.BtUpgrade, "price");
			return panel.gameObject;
		}

		public static void MainMenu()
		{
			SceneBuilder scene = new SceneBuilder();
			MainCamera(scene);
			// Fill processes components in the order they were added, so these Add calls also set
			// the order in which the managers are filled.
			scene.Add<GoogleAnalyticsControl>();
			scene.Add<DataManager>();
			scene.Add<FirebaseManager>();
			scene.Add<BackupManager>();
			scene.Add<AssetBundleManager>();
			BattleManager battle = scene.Add<BattleManager>();
			// PlayerInfo and ResourceManager share BattleManager's object and are linked before
			// Fill, which then leaves those fields alone.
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
			LeaderBoard leaderBoard = scene.Add<LeaderBoard>();
			// These panels are roots that start hidden.
			scene.Add<PanelNetWorth>(false);
			scene.Add<PanelUserInfo>(false);
			scene.Add<PanelRedeemCode>(false);
			scene.Add<UIEventLoaded>();
			// Game components of these types start active when Fill makes them; any other game
			// component Fill makes starts inactive. The call must come before Fill.
			scene.Active(typeof(TabContents), typeof(UIListManager), typeof(ItemLeaderBoard));
			// global:: is needed because, inside this method, the name MainMenu means the method,
			// not the game's class.
			global::MainMenu menu = scene.Add<global::MainMenu>();
			LoadingSplash splash = scene.Child<LoadingSplash>(menu, "splashScreen", false);
			menu.splashScreen = splash.gameObject;
			menu.panelPickup = PickupPanel(scene, menu);
			// PanelCar is not kept in a variable. Being tracked lets Fill fill it and give it to
			// any field of type PanelCar.
			scene.Child<PanelCar>(menu, "PanelCar", false);
			menu.daily = scene.Child<PanelTimeSpanDaily>(menu, "daily", false).gameObject;
			CheckStarNotification stars = scene.Child<CheckStarNotification>(menu, "CheckStarNotification");
			LuckyRotate lucky = scene.Child<LuckyRotate>(menu, "mystery", false);
			menu.mystery = lucky.gameObject;
			lucky.gift = scene.Child<ItemRotateID>(lucky, "gift", false).gameObject;
			PanelLotto lotto = scene.Child<PanelLotto>(menu, "PanelLotto", false);
			PanelCard cards = scene.Child<PanelCard>(menu, "PanelCard", false);
			scene.Child<ButtonCardCollection>(menu, "ButtonCardCollection");
			scene.Active(typeof(Card), typeof(LottoNumber));
			Setting setting = scene.Child<Setting>(menu, "PanelSetting", false);
			menu.PanelSetting = setting.gameObject;
			About about = scene.Child<About>(menu, "PanelAbout", false);
			about.myAnim = about.gameObject.AddComponent<Animator>();
			menu.PanelAbout = about.gameObject;
			menu.panelAchievement = scene.Child<PanelAchievement>(menu, "panelAchievement", false);
			// Each of these panels gets a DeactiveObject and stays inactive, because Add is called
			// with false.
			foreach (GameObject panel in new[] { menu.PanelSetting, menu.PanelAbout, menu.mystery, menu.daily, menu.panelAchievement.gameObject })
				scene.Add<DeactiveObject>(panel, false);
			WorldBossPanel worldBoss = scene.Child<WorldBossPanel>(menu, "worldBossPanel", false);
			worldBoss.leaderboardPanel = scene.Child<WBLeaderBoardPanel>(worldBoss, "leaderboardPanel", false).gameObject;
			worldBoss.rewardPanel = scene.Child<WBRewardPanel>(worldBoss, "rewardPanel", false).gameObject;
			scene.Active(typeof(CarShowMainMenu), typeof(WorldBossButton));
			// Fill or inspector data sets the fields used from here on; before this line most of
			// them are still null.
			scene.Fill();
			worldBoss.btnClaim.SetActive(false);
			scene.Get<WorldBossController>().bosses = WorldBosses.Prefabs();
			// Get only returns a component already tracked and never makes one. This is the
			// CarModelGroup Fill made for some field; if no field asked for one, Get gives null.
			CarParts(scene.Get<CarModelGroup>());
			NotifyInfo notify = scene.Get<NotifyInfo>();
			// The cross-promotion item goes inside its panel, then the three notice panels start
			// hidden.
			notify.crossPromotionItem.transform.SetParent(notify.panelCrossPromotion.transform, false);
			notify.panelCrossPromotion.SetActive(false);
			notify.panelQuitGame.SetActive(false);
			notify.panelUpdate.SetActive(false);
			// The notification object goes under a new notice child of NotifyInfo, and the
			// description text goes under it.
			notify.notificationObject.transform.SetParent(scene.Child<Transform>(notify, "notice"), false);
			notify.TxtDescription.transform.SetParent(notify.notificationObject.transform, false);
			// The object is hidden before Fades runs, so the EffectPanel Fades adds leaves it
			// hidden.
			notify.notificationObject.SetActive(false);
			Fades(scene, notify.notificationObject);
			PanelEvent panelEvent = scene.Get<PanelEvent>();
			// Each reward slot gets three Image children and a txtReward Text, named as listed.
			foreach (GameObject slot in panelEvent.itemRewardEvent.itemReward)
			{
				foreach (string part in new[] { "ImageIcon", "ImageIconMask", "ImageBgMask" })
					scene.Child<UnityEngine.UI.Image>(slot.transform, part);
				scene.Child<UnityEngine.UI.Text>(slot.transform, "txtReward");
			}
			PanelNetWorth netWorth = scene.Get<PanelNetWorth>();
			// Each chat text moves under its own box, for the leader board, the event panel and
			// the net-worth panel.
			foreach ((GameObject box, UnityEngine.UI.Text text) in new[] { (leaderBoard.chatbox, leaderBoard.chatboxText), (panelEvent.chatbox, panelEvent.chatboxText), (netWorth.chatbox, netWorth.chatboxText) })
				text.transform.SetParent(box.transform, false);
			BossInfoPanel info = worldBoss.bossInfo;
			// The boss details and both timers are gathered under mainPanel; the leader board
			// group enters the same array through its transform.
			foreach (Component part in new Component[] { info.bossName, info.bossIcon, info.healBar, info.hpPercent, info.heal, info.playerName, info.playerPresent, worldBoss.timeBoss, worldBoss.timeUntilNewBoss, worldBoss.leaderBoardGroup.transform })
				part.transform.SetParent(worldBoss.mainPanel.transform, false);
			SettingControls(setting);
			// Order matters here, because About is checked before Setting.
			BackKey(scene, (menu.PanelAbout, State.PanelAbout), (menu.PanelSetting, State.PanelSetting));
			// The main menu panel starts hidden and is put in the splash's action list together
			// with carCharacter.
			menu.PanelMainMenu.SetActive(false);
			splash.lstObjectAction = new[] { menu.PanelMainMenu, menu.carCharacter };
			// The leader board is built as panel, then frame, then tabs, with the panel hidden.
			leaderBoard.panel.SetActive(false);
			leaderBoard.frame.transform.SetParent(leaderBoard.panel.transform, false);
			foreach (TabContents tab in leaderBoard.tabContent)
				tab.transform.SetParent(leaderBoard.frame.transform, false);
			new GameObject("badge").transform.SetParent(stars.buttonDaily.transform, false);
			// Only the first card gets an Animator. Fill starts arrays empty, so this needs
			// inspector data to give listCard at least one card.
			cards.listCard[0].gameObject.AddComponent<Animator>();
			foreach (LottoNumber spot in lotto.lottoNumber)
				spot.transform.SetParent(lotto.imageTicket.transform, false);
		}

		/// <summary>
		/// The battle: the road, the pools, the player's car and its effects, the enemy generator, and the panels over
		/// them (HUD, pre-run items and boosters, pause, revive, game over).
		/// </summary>
		public static void InGame()
		{
			SceneBuilder scene = new SceneBuilder();
			Camera camera = MainCamera(scene);
			// The camera shake sits on the camera itself.
			scene.Add<ShakeCamera>(camera.gameObject);
			PoolManager pool = scene.Add<PoolManager>();
			pool.typesOfPool = Pools.Battle();
			QuadBackground road = scene.Add<QuadBackground>(new GameObject("Road"));
			road.gameObject.AddComponent<MeshRenderer>();
			road.transform.position = new Vector3(0f, 0f, 1f);
			// The width follows the screen's aspect: at 720 x 1280 the road quad is 10 * 720 /
			// 1280 = 5.625 wide and 10 tall, at z 1 behind objects at z 0.
			road.transform.localScale = new Vector3(10f * Screen.width / Screen.height, 10f, 1f);
			InGameManager game = scene.Add<InGameManager>();
			// This comes from NotifyInfo.Instance instead of a NotifyInfo added here; it is set
			// before Fill, so Fill keeps it unless it is null.
			game.PanelNotifyInfo = NotifyInfo.Instance;
			EnemyGenerator enemies = scene.Add<EnemyGenerator>();
			// The five lanes sit at x = (lane - 2) * 1.05, that is -2.1, -1.05, 0, 1.05 and 2.1,
			// all at y 6.5.
			for (int lane = 0; lane < 5; lane++)
			{
				GameObject spawn = new GameObject("SpawnPos" + lane);
				spawn.transform.SetParent(enemies.transform, false);
				spawn.transform.position = new Vector3((lane - 2) * 1.05f, 6.5f, 0f);
				// SpawnPos must already be a list at this point: Fill has not run yet, and it
				// keeps a non-null list as it is.
				enemies.SpawnPos.Add(spawn);
			}
			enemies.ObjPositionWarning = new GameObject("ObjPositionWarning");
			enemies.ObjPositionWarning.transform.SetParent(enemies.transform, false);
			enemies.ObjPositionWarning.transform.position = new Vector3(0f, EnemyGenerator.WARNING_POS_Y, 0f);
			// deleteCar is a hidden trigger tagged DeleteCar.
			enemies.deleteCar = new GameObject("deleteCar") { tag = "DeleteCar" };
			enemies.deleteCar.transform.SetParent(enemies.transform, false);
			enemies.deleteCar.AddComponent<BoxCollider2D>().isTrigger = true;
			enemies.deleteCar.SetActive(false);
			Destroyer destroyer = scene.Add<Destroyer>();
			// The destroyer is a 12 by 1 trigger strip at y -13, wider than the 4.2 span between
			// the outer lanes.
			destroyer.transform.position = new Vector3(0f, -13f, 0f);
			BoxCollider2D bottom = destroyer.gameObject.AddComponent<BoxCollider2D>();
			bottom.size = new Vector2(12f, 1f);
			bottom.isTrigger = true;

			// The player is on layer 8 and tagged Player; the kinematic Rigidbody2D gives its
			// collider a body without physics moving the car.
			PlayerController player = scene.Add<PlayerController>(new GameObject("Player") { layer = 8, tag = "Player" });
			player.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.6f);
			player.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
			player.carGroup = scene.Child<CarModelGroup>(player, "carGroup");
			// The order of this array matters: 0 Nitro, 1 Magnet, 2 Multiplier, 3 Repair, then the
			// boosters from 4 Shield to 9 X2Stats.
			player.itemEffect = new[]
			{
				new GameObject("Nitro"), new GameObject("Magnet"), scene.Child<SpriteGroup>(player, "Multiplier", false).gameObject,
				scene.Child<TimeToLive>(player, "Repair", false).gameObject,
				Booster<EffectBoosterShield>(scene, player), Booster<EffectBoosterSuperWeapon>(scene, player),
				Booster<EffectBoosterRecoverFullHP>(scene, player), Booster<EffectBoosterMultiPoint>(scene, player),
				Booster<EffectBoosterX2Drones>(scene, player), Booster<EffectBoosterX2Stats>(scene, player),
			};
			// Nitro and Magnet were made as loose roots in the initializer, so they are moved
			// under the player here.
			player.itemEffect[0].transform.SetParent(player.transform, false);
			player.itemEffect[1].transform.SetParent(player.transform, false);
			SpriteGroup multiplier = player.itemEffect[2].GetComponent<SpriteGroup>();
			// The multiplier's two sprite layers are made before Fill, so Fill keeps this
			// spriteList.
			multiplier.spriteList = new[] { new GameObject("layer1").AddComponent<SpriteRenderer>(), new GameObject("layer2").AddComponent<SpriteRenderer>() };
			foreach (SpriteRenderer layer in multiplier.spriteList)
				layer.transform.SetParent(multiplier.transform, false);
			// This relies on index 7 being the MultiPoint effect.
			EffectBoosterMultiPoint multiPoint = player.itemEffect[7].GetComponent<EffectBoosterMultiPoint>();
			multiPoint.textMesh = new GameObject("textMesh").AddComponent<TextMesh>();
			multiPoint.textMesh.gameObject.AddComponent<MeshRenderer>();
			multiPoint.textMesh.transform.SetParent(multiPoint.transform, false);

			// The rival car starts hidden, on layer 9 and tagged Enemy, with the same collider
			// size as the player.
			UserCarController userCar = scene.Add<UserCarController>(new GameObject("userCar") { layer = 9, tag = "Enemy" }, false);
			userCar.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.6f);
			userCar.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
			userCar.carGroup = scene.Child<CarModelGroup>(userCar, "carGroup");
			userCar.m_HealthBar = scene.Child<HealthBar>(userCar, "HealthBar");
			EnemyUserManager rival = scene.Add<EnemyUserManager>();
			rival.userCar = userCar.gameObject;
			// The rival car and its manager are linked both ways.
			userCar.enemyUserManager = rival;

			GameHud hud = scene.Add<GameHud>();
			game.characerTalk = scene.Child<UICharacterTalk>(hud, "characerTalk");
			game.characerTalk.gameObject.AddComponent<Animator>();
			PanelItems items = scene.Add<PanelItems>(false);
			game.paneItems = items.gameObject;
			FastBuyItem fastItems = scene.Child<FastBuyItem>(items, "itemContainer");
			items.itemContainer = fastItems.gameObject;
			fastItems.panelFastItem = items.gameObject;
			items.boosterContainer = scene.Child<BoosterContainer>(items, "boosterContainer").gameObject;
			scene.Child<PanelBuyBooster>(items, "panelBuyBooster", false);
			PanelUseBooster useBoosters = scene.Add<PanelUseBooster>(false);
			// The game and the fast-buy items point at the same booster panel.
			game.panelUseBoosters = fastItems.panelUseBooster = useBoosters.gameObject;
			// The game and the enemy generator share one Tutorial object.
			game.Tutorial = enemies.Tutorial = scene.Add<Tutorial>().gameObject;
			game.PanelGamePause = scene.Add<GamePause>(false);
			SaveMe saveMe = scene.Add<SaveMe>(false);
			game.PanelSaveMe = saveMe.gameObject;
			GameOver gameOver = scene.Add<GameOver>(false);
			saveMe.Panel_Gameover = gameOver.gameObject;
			scene.Child<LevelBar>(gameOver, "levelBar");
			scene.Add<PanelCenterScore>();
			scene.Add<PanelBossWarning>(false);
			// Here the back key is added before Fill, and its in-game list is set after Fill.
			FunctionButtonBack back = scene.Add<FunctionButtonBack>();
			scene.Active(typeof(DroneController), typeof(InfoFastItem), typeof(Booster), typeof(BoosterShow), typeof(BoosterUse), typeof(ItemCenterScore));
			scene.Fill();
			CarParts(player.carGroup);
			CarParts(userCar.carGroup);
			// The chopper and boss fields are replaced with what Pools.Runtime returns for them.
			enemies.chopper = Pools.Runtime(enemies.chopper);
			enemies.boss = Pools.Runtime(enemies.boss);
			game.cinematicWarning.gameObject.AddComponent<Animator>();
			foreach (GameObject boss in game.cinematicWarning.objBosses)
				boss.SetActive(false);
			gameOver.panelRateGame.SetActive(false);
			foreach (InfoFastItem item in fastItems.listFastItem)
				item.objTickBuy.SetActive(false);
			// The two arrays run in parallel: states[i] names ListStateObjectInGame[i], so both
			// must keep the same length and order.
			back.ListStateObjectInGame = new[] { gameOver.panelRateGame, gameOver.gameObject, saveMe.gameObject, game.PanelGamePause.gameObject, hud.gameObject };
			State[] states = { State.PanelRateGame, State.GameOver, State.PanelSaveMe, State.GamePause, State.GameHub };
			for (int i = 0; i < states.Length; i++)
				back.ListStateObjectInGame[i].AddComponent<NameState>().state = states[i];
		}

		/// <summary>A booster's effect on the player's car, living for the booster's time.</summary>
		static GameObject Booster<T>(SceneBuilder scene, PlayerController player) where T : EffectBooster
		{
			// Each effect is an inactive child named after its type, and its TimeToLive goes on
			// the same object without making it active.
			T effect = scene.Child<T>(player, typeof(T).Name, false);
			scene.Add<TimeToLive>(effect.gameObject, false);
			return effect.gameObject;
		}

		public static void Road()
		{
			SceneBuilder scene = new SceneBuilder();
			MainCamera(scene);
			GlobalMap map = scene.Add<GlobalMap>();
			// The ScrollSnap shares the GlobalMap's object.
			scene.Add<UnityEngine.UI.Extensions.ScrollSnap>(map.gameObject);
			MapInfo first = scene.Child<MapInfo>(map, "Map1");
			MapInfo second = scene.Child<MapInfo>(map, "Map2");
			// Map1 keeps its defaults; Map2 gets id 1 and unlocks at level 20.
			second.id = 1;
			second.unlockByLevel = 20;
			map.mapList = new[] { first.gameObject, second.gameObject };
			scene.Fill();
			map.randomRoad.onValueChanged.AddListener(map.SwitchRandomRoad);
			// The map object itself is the back key's only panel.
			BackKey(scene, (map.gameObject, State.PanelRoadShop));
		}

		public static void UpgradeCar()
		{
			SceneBuilder scene = new SceneBuilder();
			MainCamera(scene);
			Upgrade upgrade = scene.Add<Upgrade>();
			ColorShop colors = ShopPanel<ColorShop>(scene, upgrade, "panelPaintShop");
			CarShop cars = ShopPanel<CarShop>(scene, upgrade, "panelCarShop");
			// The upgrade screen keeps each shop's holder, not the shop, as the panel it shows and
			// hides.
			upgrade.panelPaintShop = colors.transform.parent.gameObject;
			upgrade.panelCarShop = cars.transform.parent.gameObject;
			upgrade.panelExtraItem = ShopPanel<Panel_ExtraItems>(scene, upgrade, "panelExtraItem").transform.parent.gameObject;
			upgrade.panelPickupUpgrade = PickupPanel(scene, upgrade);
			// The buy-color button starts hidden under the color shop.
			colors.buttonBuyColor = scene.Child<ItemBuy>(colors, "buttonBuyColor", false).gameObject;
			scene.Active(typeof(CarShopItem), typeof(UIListManager));
			scene.Fill();
			CarParts(scene.Get<CarModelGroup>());
			// Ten level images, named level0 to level9, are made under LevelWeapon.
			for (int i = 0; i < 10; i++)
				scene.Child<UnityEngine.UI.Image>(upgrade.LevelWeapon.transform, "level" + i);
			foreach (CarShopItem item in cars.carShopItem)
				item.buttonBuy.transform.SetParent(scene.Child<Transform>(item, "buyArea"), false);
			// The paint shop is checked first and the upgrade panel last.
			BackKey(scene, (upgrade.panelPaintShop, State.PanelPaintShop), (upgrade.panelCarShop, State.PanelShop),
				(upgrade.panelPickupUpgrade, State.PanelPickups), (upgrade.panelUpgrade, State.PanelUpgrade));
		}

		public static void Drone()
		{
			SceneBuilder scene = new SceneBuilder();
			MainCamera(scene);
			// Only the drone upgrade screen is added; Get below needs Fill to have made a
			// CarModelGroup for one of the fields it fills.
			scene.Add<UpgradeDrone>();
			scene.Fill();
			CarParts(scene.Get<CarModelGroup>());
		}
	}
}
