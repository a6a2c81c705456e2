/*
 * While the pointer is held, points the turret straight at its target and fires a pooled electric
 * bullet every 0.6 seconds, with twice the shared damage. Outside world-boss battles the target is
 * the nearest enemy, looked up again every 0.5 s. In a world-boss battle, a coroutine waits for
 * the boss to spawn and then targets the boss's child BoxCollider2D object.
 */
using System.Collections;
using UnityEngine;

public class TurretElectric : TurretInfo
{
	public Transform		posInitBullet;
	public GameObject		objTarget;
	private float			m_FireRate = 0.6f;
	private float			m_CheckDistanceRate = 0.5f;

	protected override void Start()
	{
		base.Start();
		if (BattleManager.Instance.WorldBoss)
		{
			StartCoroutine(GetBossObject());
		}
	}

	private void Update()
	{
		if (PlayerController.Instance && PlayerController.Instance.isPointerDown)
		{
			if (!BattleManager.Instance.WorldBoss)
			{
				m_CheckDistanceRate -= Time.deltaTime;
				if (m_CheckDistanceRate <= 0f)
				{
					m_CheckDistanceRate = 0.5f;
					objTarget = EnemyGenerator.Instance.GetNearEnemy(base.transform.position, true);
				}
			}
			RotationTarget();
			// Firing does not depend on having a target: the bullet leaves along whatever facing
			// the turret has.
			timeFire -= Time.deltaTime;
			if (timeFire <= 0f)
			{
				timeFire = m_FireRate;
				InitBullet();
			}
		}
	}

	private void RotationTarget()
	{
		if (!(objTarget == null))
		{
			Vector3 forward = objTarget.transform.position - base.transform.position;
			Quaternion quaternion = Quaternion.LookRotation(forward, Vector3.back);
			// Keeping only the z and w components leaves a turn about the z axis. It is applied at
			// once, without easing.
			quaternion.x = 0f;
			quaternion.y = 0f;
			base.transform.rotation = quaternion;
		}
	}

	private void InitBullet()
	{
		GameObject freeObject = PoolManager.Instance.GetFreeObject(PoolObject.BulletElect, posInitBullet.position, true, true);
		freeObject.transform.rotation = base.gameObject.transform.rotation;
        freeObject.GetComponent<Bullet>().damage = s_TurretData.damage * 2;
		SoundManager.Instance.PlayOnShoot(SoundType.FireHit);
	}

	private IEnumerator GetBossObject()
	{
        yield return new WaitUntil(() => WorldBossController.s_Instance.bossSpawned);
		objTarget = WorldBossController.s_Instance.boss.GetComponentInChildren<BoxCollider2D>().gameObject;
	}
}
