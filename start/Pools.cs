/*
 * Builds every battle pool prefab in code once, under one root object, and hands PoolManager a
 * single TypePool that lists them. Make sorts each PoolObject: names shared with EnemyType become
 * vehicles, the range from PickupCoin to PickupGem becomes pickups, and the rest go through a
 * switch that picks layer, tag, pool size and components. Begin creates the object and appends its
 * list entry, and each branch ends with SceneBuilder.Fill once its components and children are
 * added. Bosses share s_Boss and s_BossObject between Boss, Slash and the calling case, so Slash
 * and that case's Fill work only after Boss has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Start
{
	/// <summary>
	/// The battle's pool prefabs, as the project's prefab assets hold them: one plain prefab per PoolObject, a GameObject
	/// with the game's component for it, a collider, and the children that component reaches for. They are engine
	/// assets (outside every scene), made once and kept across loads as Unity keeps loaded prefabs.
	/// </summary>
	public static class Pools
	{
		/// <summary>
		/// These layer numbers match the names Host.Configure gives layers 9, 10, 11 and 12, so the
		/// two must stay in step.
		/// </summary>
		const int EnemyLayer = 9, BulletLayer = 10, PickupLayer = 11, ChopperLayer = 12;
		/// <summary>
		/// Parents every prefab; while it exists the set counts as built.
		/// </summary>
		static GameObject s_Root;
		/// <summary>
		/// Pool entries in creation order; Battle hands out a copy.
		/// </summary>
		static readonly List<PrefabParticles> s_List = new List<PrefabParticles>();

		/// <summary>PoolManager.typesOfPool for the battle scene.</summary>
		public static TypePool[] Battle()
		{
			// A destroyed root also tests false, so the list is cleared and every prefab is built
			// again.
			if (!s_Root)
			{
				s_Root = Engine.Prefab(new GameObject("Prefabs"));
				s_List.Clear();
				// None is skipped, and each branch of Make calls Begin once, so each other value
				// gets one entry.
				foreach (PoolObject id in Enum.GetValues(typeof(PoolObject)))
					if (id != PoolObject.None)
						Make(id);
			}
			// Each call returns a new one-element array over a fresh copy of the entries.
			return new[] { new TypePool { Name = "Battle", ListObject = s_List.ToArray() } };
		}

		static void Make(PoolObject id)
		{
			string name = id.ToString();
			// A PoolObject whose name is also an EnemyType name becomes a vehicle of that type
			// with a pool of five; PoolObject.ArmyTruck parses to EnemyType.ArmyTruck and gets an
			// ArmyTruck component, other matches get Car. Train is left out because it needs
			// carriages.
			if (Enum.TryParse(name, out EnemyType car) && id != PoolObject.Train)
			{
				Vehicle(id, id == PoolObject.ArmyTruck ? typeof(ArmyTruck) : typeof(Car), car, 5);
				return;
			}
			// Relies on the pickup values running contiguously from PickupCoin to PickupGem.
			if (id >= PoolObject.PickupCoin && id <= PoolObject.PickupGem)
			{
				Pickups(id);
				return;
			}
			switch (id)
			{
				// Uses the ArmyTruck component and enemy type, but with a pool of three.
				case PoolObject.RocketTruck:
					Vehicle(id, typeof(ArmyTruck), EnemyType.ArmyTruck, 3);
					break;
				case PoolObject.ChopperLeft:
				case PoolObject.ChopperRight:
				{
					SceneBuilder b = Begin(id, ChopperLayer, "Chopper", 2, true, out GameObject go);
					// The right chopper is turned 180 degrees about z, so it faces opposite the
					// left one.
					if (id == PoolObject.ChopperRight)
						go.transform.eulerAngles = new Vector3(0f, 0f, 180f);
					Chopper c = b.Add<Chopper>(go);
					c.Type = EnemyType.ArmoredTruck;
					b.Add<TimeToLive>(go).timeToLive = 12f;
					c.HealthBar_Script = b.Child<HealthBar>(c, "HealthBar");
					b.Fill();
					break;
				}
				case PoolObject.Train:
					Train(id);
					break;
				case PoolObject.Plane:
				{
					// The plane has neither collider nor layer, and its TimeToLive hides it out of
					// camera.
					SceneBuilder b = Begin(id, 0, "Untagged", 2, true, out GameObject go, false);
					b.Add<Plane>(go);
					b.Add<TimeToLive>(go).IsHideOutOfCamera = true;
					b.Fill();
					break;
				}
				case PoolObject.Bomb:
				{
					SceneBuilder b = Begin(id, 0, "Untagged", 5, true, out GameObject go);
					go.AddComponent<SpriteRenderer>();
					b.Add<Bomb>(go);
					b.Add<TimeToLive>(go).timeToLive = 2f;
					b.Fill();
					break;
				}
				case PoolObject.Rocket:
					// Keeps a solid, non-trigger collider and sets the obstacle type to Mine.
					Simple<Obstacle>(id, 0, "Obstacle", 5, false, true).Type = ObstacleType.Mine;
					break;
				case PoolObject.RoadObstacle:
				{
					SceneBuilder b = Begin(id, 0, "Obstacle", 5, false, out GameObject go);
					b.Add<Obstacle>(go).Type = ObstacleType.RoadObstacle;
					b.Add<TimeToLive>(go);
					b.Fill();
					break;
				}
				case PoolObject.ObstacleWarning:
					// Has no collider and lasts as long as EnemyGenerator.TIME_DISPLAY_ROCKET.
					Simple<TimeToLive>(id, 0, "Untagged", 5, true, false).timeToLive = EnemyGenerator.TIME_DISPLAY_ROCKET;
					break;
				case PoolObject.Gate:
				{
					SceneBuilder b = Begin(id, 0, "Untagged", 2, true, out GameObject go);
					b.Add<TimeToLive>(go);
					b.Add<Gate_Controller>(go);
					b.Fill();
					break;
				}
				case PoolObject.BulletMain:
				case PoolObject.BulletSideLeft:
				case PoolObject.BulletSideRight:
				case PoolObject.BulletSideLeftFull:
				case PoolObject.BulletSideRightFull:
					// Player main and side shots get pools of twenty at angle 0; the other player
					// shots get ten or five.
					Shot<Bullet>(id, BulletLayer, 20, 0f);
					break;
				case PoolObject.BulletTurret:
					Shot<Bullet>(id, BulletLayer, 10, 0f);
					break;
				case PoolObject.BulletArrow:
					Shot<BulletArrow>(id, BulletLayer, 10, 0f);
					break;
				case PoolObject.BulletDestroyer:
				case PoolObject.RocketBoosterSuperWeapon:
				{
					BulletDestroyer c = Shot<BulletDestroyer>(id, BulletLayer, 10, 0f);
					// Runtime destroys any object already in target, its whole GameObject if it is
					// a component, and leaves the field null.
					c.target = Runtime(c.target);
					break;
				}
				case PoolObject.BulletElect:
					Shot<BulletElect>(id, BulletLayer, 10, 0f);
					break;
				case PoolObject.BulletFire:
					Shot<BulletFire>(id, BulletLayer, 10, 0f);
					break;
				case PoolObject.ForestArrow:
					Shot<ForestArrow>(id, BulletLayer, 10, 0f);
					break;
				case PoolObject.ShadowBullet:
					Shot<ShadowBullet>(id, BulletLayer, 10, 0f);
					break;
				case PoolObject.IceBullet:
					// The IceBullet tag replaces the Bullet tag that Shot set.
					Shot<IceBullet>(id, BulletLayer, 10, 0f).gameObject.tag = "IceBullet";
					break;
				case PoolObject.BulletDroneNomal:
				case PoolObject.BulletDroneSniper:
					// Drone bullets add their own SpriteRenderer on top of the shot.
					Shot<BulletDroneNormal>(id, BulletLayer, 10, 0f).gameObject.AddComponent<SpriteRenderer>();
					break;
				case PoolObject.BulletDroneRocket:
					Shot<BulletDroneRocket>(id, BulletLayer, 5, 0f);
					break;
				case PoolObject.BulletDroneSlow:
					Shot<BulletDroneSlow>(id, BulletLayer, 5, 0f);
					break;
				case PoolObject.RocketSmall:
					// Layer 0 leaves the shot Untagged, so the EnemyBullet tag is set afterwards;
					// angle 180 sends it down.
					Shot<BulletArmyTruck>(id, 0, 10, 180f).gameObject.tag = "EnemyBullet";
					break;
				case PoolObject.TankBullet:
				case PoolObject.PlaneBullet:
				case PoolObject.MechGun:
				case PoolObject.MechRocket:
					Shot<TankBullet>(id, 0, 10, 180f).gameObject.tag = "EnemyBullet";
					break;
				case PoolObject.PlaneRocket:
					Shot<Rocket>(id, 0, 5, 180f).gameObject.tag = "EnemyBullet";
					break;
				case PoolObject.CruiserBullet:
					Shot<Bullet>(id, 0, 10, 180f).gameObject.tag = "EnemyBullet";
					break;
				case PoolObject.CruiserCanonBullet:
				{
					// The component is kept so a sprite and a trail renderer can be added besides
					// the tag.
					CruiserCanonBullet c = Shot<CruiserCanonBullet>(id, 0, 5, 180f);
					c.gameObject.tag = "EnemyBullet";
					c.gameObject.AddComponent<SpriteRenderer>();
					c.gameObject.AddComponent<TrailRenderer>();
					break;
				}
				case PoolObject.SkyPlaneBullet:
					Shot<SkyPlaneBullet>(id, 0, 10, 180f).gameObject.tag = "EnemyBullet";
					break;
				case PoolObject.SkyPlaneRocket:
					Shot<SkyPlaneRocket>(id, 0, 5, 180f).gameObject.tag = "EnemyBullet";
					break;
				case PoolObject.Hitfire:
				case PoolObject.HitElect:
				{
					SceneBuilder b = Begin(id, 0, "Untagged", 5, true, out GameObject go);
					// Hit effects are triggers that vanish after one second.
					b.Add<HitFire>(go);
					b.Add<TimeToLive>(go).timeToLive = 1f;
					b.Fill();
					break;
				}
				case PoolObject.EffectSlow:
				{
					EffectSlow c = Simple<EffectSlow>(id, 0, "Untagged", 5, true, false);
					c.objTarget = Runtime(c.objTarget);
					break;
				}
				case PoolObject.FreezeEffect:
				{
					FreezeEffect c = Simple<FreezeEffect>(id, 0, "Untagged", 10, true, false);
					c.gameObject.AddComponent<SpriteRenderer>();
					c.target = Runtime(c.target);
					break;
				}
				case PoolObject.FreezeNova:
					// FreezeNova and FreezeScene each get a single pooled instance.
					Simple<FreezeNova>(id, 0, "Untagged", 1, true, false).gameObject.AddComponent<SpriteRenderer>();
					break;
				case PoolObject.FreezeScene:
					Simple<FreezeScene>(id, 0, "Untagged", 1, true, false).gameObject.AddComponent<SpriteRenderer>();
					break;
				case PoolObject.Revice:
					// Revice has neither collider nor timer.
					Simple<Revice>(id, 0, "Untagged", 1, false, false);
					break;
				case PoolObject.TextScore:
				case PoolObject.TextMultifactor:
				{
					// Floating text is a TextMesh with its MeshRenderer and lasts one second.
					SceneBuilder b = Begin(id, 0, "Untagged", 10, false, out GameObject go);
					go.AddComponent<MeshRenderer>();
					go.AddComponent<TextMesh>();
					b.Add<TimeToLive>(go).timeToLive = 1f;
					b.Fill();
					break;
				}
				case PoolObject.EnemyDead:
				case PoolObject.ExplosionBig:
				case PoolObject.ExplosionBig1:
				case PoolObject.ExplosionRed:
				case PoolObject.ImmortalExplosion:
				case PoolObject.BulletDestroyerExplosion:
					// Explosions have no collider; TimeToLive is marked as an explosion and keeps
					// its default life.
					Simple<TimeToLive>(id, 0, "Untagged", 10, false, false).IsExplosion = true;
					break;
				case PoolObject.Boss1:
					// Fill runs on the shared s_Boss only after the turret child is wired to the
					// boss.
					Boss<BossTank>(id).bossTurret = s_Boss.Child<Turret>(s_BossObject.transform, "bossTurret");
					s_Boss.Fill();
					break;
				case PoolObject.Boss2:
					Boss<BossPlane>(id).Gun = s_Boss.Child<BossPlaneGunShip>(s_BossObject.transform, "Gun");
					s_Boss.Fill();
					break;
				case PoolObject.Boss3:
				{
					BossMech1 mech = Boss<BossMech1>(id);
					// For this boss the mech sits between the root and the boss object, so two
					// parents up is the pooled root.
					Transform group = mech.transform.parent.parent;
					// Three stops at the centre and 1.2 units to either side, 0.8 up; the rocket
					// targets lie 6.5 below in a row 2.1 apart.
					mech.positionList = Spots(group, "position", Vector2.zero, new Vector2(-1.2f, 0.8f), new Vector2(1.2f, 0.8f));
					mech.rocketTargetList = Spots(group, "rocketTarget", new Vector2(-2.1f, -6.5f), new Vector2(0f, -6.5f), new Vector2(2.1f, -6.5f));
					// Spots returns an array, so the single mode-two spot is taken at index 0 and
					// is named mode2Position0.
					mech.mode2Position = Spots(group, "mode2Position", new Vector2(0f, -0.4f))[0];
					mech.bulletSlice = new[] { Slash("bulletSlice0"), Slash("bulletSlice1") };
					s_Boss.Fill();
					break;
				}
				case PoolObject.Boss4:
					Boss<BossCruiser>(id);
					s_Boss.Fill();
					break;
				case PoolObject.Boss5:
					Boss<SkyPlaneBoss>(id);
					s_Boss.Fill();
					break;
				default:
					// Any other value becomes a plain object that hides after one second, so a new
					// PoolObject value still gets an entry of five.
					Simple<TimeToLive>(id, 0, "Untagged", 5, false, false).timeToLive = 1f;
					break;
			}
		}

		/// <summary>A reference the game sets while it runs: empty in the prefab, as the asset holds it.</summary>
		public static T Runtime<T>(T filled) where T : Object
		{
			// The return is always null, for the caller to store back in the field it cleared.
			Object.DestroyImmediate(filled is Component c ? c.gameObject : filled);
			return null;
		}

		/// <summary>A prefab object under the asset root, in the pool list, with a box collider unless told otherwise.</summary>
		static SceneBuilder Begin(PoolObject id, int layer, string tag, int total, bool trigger, out GameObject go, bool collider = true)
		{
			// Setting a tag that the project does not define throws.
			go = new GameObject(id.ToString()) { layer = layer, tag = tag };
			go.transform.SetParent(s_Root.transform, false);
			if (collider)
			{
				BoxCollider2D box = go.AddComponent<BoxCollider2D>();
				box.isTrigger = trigger;
			}
			// The entry is added before any component, so s_List keeps creation order.
			s_List.Add(new PrefabParticles { Name = id.ToString(), Total = total, Prefab = go, id = id });
			return new SceneBuilder();
		}

		static T Simple<T>(PoolObject id, int layer, string tag, int total, bool trigger, bool collider) where T : Component
		{
			SceneBuilder b = Begin(id, layer, tag, total, trigger, out GameObject go, collider);
			T c = b.Add<T>(go);
			b.Fill();
			return c;
		}

		/// <summary>A projectile: a small trigger that flies along its up axis (enemy fire is turned to fly down).</summary>
		static T Shot<T>(PoolObject id, int layer, int total, float angle) where T : Bullet
		{
			// Layer 0 means enemy fire, which starts Untagged; any other layer is player fire
			// tagged Bullet.
			SceneBuilder b = Begin(id, layer, layer == 0 ? "Untagged" : "Bullet", total, true, out GameObject go);
			((BoxCollider2D)go.GetComponent<Collider2D>()).size = new Vector2(0.15f, 0.3f);
			go.transform.eulerAngles = new Vector3(0f, 0f, angle);
			T c = b.Add<T>(go);
			b.Fill();
			return c;
		}

		/// <summary>
		/// Builder and boss object of the boss being built, set by Boss and read by Slash and the
		/// calling case.
		/// </summary>
		static SceneBuilder s_Boss;
		static GameObject s_BossObject;

		/// <summary>
		/// A distance boss: the pooled root, and under it the boss where its entry animation leaves it, on screen below
		/// the spawn point; the boss hides the whole root when it is done.
		/// </summary>
		static T Boss<T>(PoolObject id) where T : EnemyBoss
		{
			// The pooled root has one instance and no collider; the collider goes on the boss
			// child.
			s_Boss = Begin(id, 0, "Untagged", 1, true, out GameObject go, false);
			s_BossObject = new GameObject("boss") { layer = EnemyLayer, tag = "Boss" };
			s_BossObject.transform.SetParent(go.transform, false);
			if (typeof(T) == typeof(BossMech1))
			{
				// The mech object gets an Animator, and the boss object moves under it.
				BossMech mech = s_Boss.Child<BossMech>(go.transform, "mech");
				mech.gameObject.AddComponent<Animator>();
				s_BossObject.transform.SetParent(mech.transform, false);
			}
			s_BossObject.transform.localPosition = new Vector3(0f, -4.5f, 0f);
			BoxCollider2D box = s_BossObject.AddComponent<BoxCollider2D>();
			box.size = new Vector2(2.5f, 2f);
			box.isTrigger = true;
			// A kinematic body lets the trigger report contacts without physics moving the boss.
			s_BossObject.AddComponent<Rigidbody2D>().isKinematic = true;
			s_BossObject.AddComponent<Animator>();
			s_Boss.Child<HealthBar>(s_BossObject.transform, "healthBar");
			T boss = s_Boss.Add<T>(s_BossObject);
			// bossGroup is non-public, so it is set by reflection to the pooled root; if that
			// field is renamed, GetField returns null and this line throws.
			typeof(EnemyBoss).GetField("bossGroup", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(boss, go);
			return boss;
		}

		/// <summary>Spots on the road, under the boss group that stays where the entrance leaves it: where the boss goes or aims.</summary>
		static Transform[] Spots(Transform group, string name, params Vector2[] at)
		{
			Transform[] spots = new Transform[at.Length];
			for (int i = 0; i < at.Length; i++)
			{
				// Names get the index appended: position0, position1, position2.
				spots[i] = new GameObject(name + i).transform;
				spots[i].SetParent(group, false);
				spots[i].localPosition = at[i];
			}
			return spots;
		}

		/// <summary>A slash the boss throws: enemy fire, hidden until thrown.</summary>
		static GameObject Slash(string name)
		{
			TankBullet slash = s_Boss.Child<TankBullet>(s_BossObject.transform, name, false);
			slash.gameObject.tag = "EnemyBullet";
			// Each slash gets its own trigger box.
			slash.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
			return slash.gameObject;
		}

		static void Vehicle(PoolObject id, Type component, EnemyType type, int total)
		{
			SceneBuilder b = Begin(id, EnemyLayer, "Enemy", total, false, out GameObject go);
			((BoxCollider2D)go.GetComponent<Collider2D>()).size = new Vector2(0.8f, 1.6f);
			// Vehicles keep a solid, non-trigger collider and a kinematic body.
			go.AddComponent<Rigidbody2D>().isKinematic = true;
			b.Child<HealthBar>(go.transform, "HealthBar");
			// The component is added by Type so one method covers Car and ArmyTruck.
			Enemy enemy = (Enemy)go.AddComponent(component);
			enemy.Type = type;
			b.Add<Enemy>(go);
			b.Fill();
		}

		static void Train(PoolObject id)
		{
			SceneBuilder b = Begin(id, 0, "Untagged", 2, true, out GameObject go, false);
			Train train = b.Add<Train>(go);
			train.posUp = new Vector3(2.1f, 0f, 0f);
			// Both carriages sit under trainBody, so moving it moves the whole train.
			train.trainBody = new GameObject("trainBody");
			train.trainBody.transform.SetParent(go.transform, false);
			// Only the first and last carriages are built here.
			train.trainFirst = Member(b, train, "trainFirst", TypeTrain.First);
			train.trainLast = Member(b, train, "trainLast", TypeTrain.Last);
			b.Fill();
		}

		static TrainMember Member(SceneBuilder b, Train train, string name, TypeTrain type)
		{
			// Each carriage is on the Enemy layer with a 0.8 by 3 box that stays solid, since
			// isTrigger is left false.
			GameObject go = new GameObject(name) { layer = EnemyLayer, tag = "Enemy" };
			go.transform.SetParent(train.trainBody.transform, false);
			go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 3f);
			b.Child<HealthBar>(go.transform, "HealthBar");
			TrainMember member = b.Add<TrainMember>(go);
			member.Type = EnemyType.Train;
			member.typeTrain = type;
			member.train = train;
			member.gun = b.Child<Gun>(member, "gun");
			// Carriage guns fire from the PlaneBullet pool.
			member.gun.bulletType = PoolObject.PlaneBullet;
			return member;
		}

		static void Pickups(PoolObject id)
		{
			// Coins get thirty pooled instances, the other pickups five.
			SceneBuilder b = Begin(id, PickupLayer, "Untagged", id == PoolObject.PickupCoin ? 30 : 5, false, out GameObject go);
			((BoxCollider2D)go.GetComponent<Collider2D>()).size = new Vector2(0.4f, 0.4f);
			// Pickups get a dynamic body, unlike the kinematic vehicles.
			go.AddComponent<Rigidbody2D>();
			PickUp pickUp = b.Add<PickUp>(go);
			// The type is the offset from PickupCoin, so PickupCoin maps to PickUpType 0 and the
			// next value to 1; both enums must keep the same order.
			pickUp.Type = (PickUpType)(id - PoolObject.PickupCoin);
			TimeToLive life = b.Add<TimeToLive>(go);
			// Items hide once out of camera and are flagged as items in TimeToLive.
			life.IsHideOutOfCamera = true;
			life.IsItem = true;
			b.Fill();
		}
	}
}
