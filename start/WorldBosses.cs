using UnityEngine;

namespace Start
{
	/// <summary>
	/// WorldBossController.bosses as the project's prefab assets hold them: one prefab per world boss, made once and
	/// kept across loads. The world boss of the shipped database is the tank: a body that takes the player's bullets,
	/// its health bar, its turret and its animator.
	/// </summary>
	public static class WorldBosses
	{
		const int Enemy = 9;
		static GameObject[] s_Bosses;

		public static GameObject[] Prefabs()
		{
			if (s_Bosses == null || !s_Bosses[0])
				s_Bosses = new[] { Tank() };
			return s_Bosses;
		}

		/// <summary>
		/// The prefab's root is the boss group; the tank under it stands where its entry animation leaves it, on the
		/// road ahead of the player (the stand-in's Animator moves nothing).
		/// </summary>
		static GameObject Tank()
		{
			GameObject group = Engine.Prefab(new GameObject("WorldBossTank"));
			GameObject go = new GameObject("BossTank") { layer = Enemy, tag = "Boss" };
			go.transform.SetParent(group.transform, false);
			go.transform.localPosition = new Vector3(0f, -4f, 0f);
			go.AddComponent<BoxCollider2D>().size = new Vector2(2.4f, 2f);
			go.AddComponent<Rigidbody2D>().isKinematic = true;
			go.AddComponent<Animator>();
			SceneBuilder b = new SceneBuilder();
			BossTank tank = b.Add<BossTank>(go);
			b.Child<HealthBar>(tank, "HealthBar");
			tank.bossTurret = b.Child<Turret>(tank, "bossTurret");
			tank.listSpriteBody = new[] { "tank_body_0", "tank_body_1", "tank_body_2", "tank_body_3", "tank_body_4" };
			tank.listSpriteTurret = new[] { "tank_turret_0", "tank_turret_1", "tank_turret_2", "tank_turret_3", "tank_turret_4" };
			b.Fill();
			return group;
		}
	}
}
