/*
 * While the pointer is held, turns the turret to face its target. Every 0.8 s while that target is
 * active, it fires a burst of three pooled bullets 0.1 s apart, with a muzzle flash on each.
 * Outside world-boss battles the target is the nearest enemy, looked up again every 0.5 s. In a
 * world-boss battle, a coroutine waits for the boss to spawn and then targets the boss's child
 * BoxCollider2D object.
 */
using System.Collections;
using UnityEngine;

public class TurretNormal : TurretInfo
{
	public Transform		posInitBullet;
	public GameObject		objTarget;
	public GameObject		gunEffect;
	public float			speedRotate = 80f;
	private float			timeCheckDistance = 0.5f;
	private float			timeFireRoot = 0.8f;
	
	protected override void Start()
	{
        base.Start();
		if (gunEffect != null)
		{
            gunEffect.SetActive(false);
		}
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
				UpdateCheckDistance();
			}
			RotationTarget();
			UpdateInitBullet();
		}
	}

	private void RotationTarget()
	{
		if (!(objTarget == null))
		{
			Vector3 forward = objTarget.transform.position - base.transform.position;
			Quaternion quaternion = Quaternion.LookRotation(forward, Vector3.back);
			quaternion.x = 0f;
			quaternion.y = 0f;
			base.transform.rotation = quaternion;
		}
	}

	private IEnumerator InitBullet()
	{
		int i = 0;
		// Each shot shows the flash for 0.05 s and then waits another 0.05 s, so a burst lasts 0.3
		// s, inside the 0.8 s interval.
		while (i < 3)
		{
            gunEffect.SetActive(true);
            ObjectBullet();
			yield return new WaitForSeconds(0.05f);
            gunEffect.SetActive(false);
			yield return new WaitForSeconds(0.05f);
			int num = i + 1;
			i = num;
		}
	}

	private void ObjectBullet()
	{
		GameObject freeObject = PoolManager.Instance.GetFreeObject(PoolObject.BulletTurret, posInitBullet.position, true, true);
		freeObject.GetComponent<Bullet>().damage = s_TurretData.damage;
		freeObject.transform.rotation = base.gameObject.transform.rotation;
		freeObject.SetActive(true);
	}

	private void UpdateInitBullet()
	{
		// The countdown runs only while a live target exists, so with no target the turret holds
		// its burst.
		if (!(objTarget == null) && objTarget.activeInHierarchy)
		{
			timeFire -= Time.deltaTime;
			if (timeFire <= 0f)
			{
				timeFire = timeFireRoot;
				StartCoroutine(InitBullet());
			}
		}
	}

	private void UpdateCheckDistance()
	{
		timeCheckDistance -= Time.deltaTime;
		if (timeCheckDistance <= 0f)
		{
			timeCheckDistance = 0.5f;
			objTarget = EnemyGenerator.Instance.GetNearEnemy(base.transform.position, false);
		}
	}

	private IEnumerator GetBossObject()
	{
        yield return new WaitUntil(() => WorldBossController.s_Instance.bossSpawned);
		objTarget = WorldBossController.s_Instance.boss.GetComponentInChildren<BoxCollider2D>().gameObject;
	}
}
