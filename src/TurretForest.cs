/*
 * Aims at a target and fires pooled forest arrows at it. Outside world-boss battles the target is
 * the nearest enemy, looked up again every 0.5 s. In a world-boss battle, a coroutine started on
 * enable waits for the boss to spawn and then targets the boss's child BoxCollider2D object.
 * RotationTarget runs every unpaused frame and sets m_StopFire, which decides whether Update lets
 * the fire countdown run.
 */
using System.Collections;
using UnityEngine;

public class TurretForest : TurretInfo
{
	public const float		ROTATE_SPEED = 6f;
	public Transform		posInitBullet;
	public GameObject		objTarget;
	[SerializeField]
	private bool			m_StopFire;
	public int				damageRatio = 8;
	private float			m_CheckDistanceRate = 0.5f;
	private float			m_FireRate = 1.75f;

	private void OnEnable()
	{
		timeFire = m_FireRate;
		if (BattleManager.Instance.WorldBoss)
		{
			StartCoroutine(GetBossObject());
		}
	}

	private void Update()
	{
		if (!PlayerController.Instance || BattleManager.Instance.IsPause)
		{
			return;
		}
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
		if (!m_StopFire)
		{
			timeFire -= Time.deltaTime;
		}
		if (timeFire <= 0f && !PlayerController.Instance.isDeath)
		{
			timeFire = m_FireRate;
			InitBullet();
		}
	}

	private void RotationTarget()
	{
		if (!objTarget || !objTarget.activeInHierarchy)
		{
			m_StopFire = true;
			// Without an active target, the turret eases back toward its rest orientation, scaled
			// by frame time.
			base.transform.rotation = Quaternion.Lerp(base.transform.rotation, Quaternion.LookRotation(Vector3.forward, Vector3.back), 6f * Time.deltaTime);
			return;
		}
		m_StopFire = false;
		Vector3 forward = objTarget.transform.position - base.transform.position;
		Quaternion quaternion = Quaternion.LookRotation(forward, Vector3.back);
		quaternion.x = 0f;
		quaternion.y = 0f;
		// After zeroing x and y, clamping z to ±0.3 limits the swing about the z axis. Lerp
		// renormalises the rotation it returns.
		quaternion.z = Mathf.Clamp(quaternion.z, -0.3f, 0.3f);
		base.transform.rotation = Quaternion.Lerp(base.transform.rotation, quaternion, 6f * Time.deltaTime);
	}

	public void InitBullet()
	{
		GameObject freeObject = PoolManager.Instance.GetFreeObject(PoolObject.ForestArrow, posInitBullet.position, true, true);
		if ((bool)freeObject.GetComponent<Bullet>())
		{
            // Arrow damage is the shared turret damage times damageRatio, e.g. 5 × 8 = 40.
            freeObject.GetComponent<Bullet>().damage = s_TurretData.damage * damageRatio;
			freeObject.transform.rotation = base.gameObject.transform.rotation;
		}
	}

	private IEnumerator GetBossObject()
	{
        yield return new WaitUntil(() => WorldBossController.s_Instance.bossSpawned);
		objTarget = WorldBossController.s_Instance.boss.GetComponentInChildren<BoxCollider2D>().gameObject;
	}
}
