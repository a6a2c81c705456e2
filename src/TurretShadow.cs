/*
 * Turns a turret toward a target and fires a pooled shadow bullet every two seconds, but only
 * while the player holds the pointer and the battle is not paused. Outside world-boss fights,
 * Update picks the nearest enemy every half second. In a boss fight, the GetBossObject coroutine
 * sets the target once instead. RotationTarget runs before the countdown, and it sets m_StopFire,
 * which freezes the fire timer while there is no live target. Bullet damage is the shared turret
 * data's damage multiplied by damageRatio.
 */
using System.Collections;
using UnityEngine;

public class TurretShadow : TurretInfo
{
	public const float ROTATE_SPEED     = 6f;
	public Transform	posInitBullet;
	public GameObject	objTarget;
	public int          damageRatio = 8;

	[SerializeField]
	private bool		m_StopFire;

	private float		m_CheckDistanceRate = 0.5f;
	
	private float		m_FireRate = 2f;

	private void OnEnable ()
	{
		// Enabling always restarts the full two-second wait before the first shot.
		timeFire = m_FireRate;
		if (BattleManager.Instance.WorldBoss)
        {
			StartCoroutine (GetBossObject());
        }
	}

    void Update ()
	{
		if (!PlayerController.Instance || !PlayerController.Instance.isPointerDown || BattleManager.Instance.IsPause)
        {
			return;
        }

		if (!BattleManager.Instance.WorldBoss) 
		{
			m_CheckDistanceRate -= Time.deltaTime;
			if (m_CheckDistanceRate <= 0) 
			{
				m_CheckDistanceRate = 0.5f;
				objTarget = EnemyGenerator.Instance.GetNearEnemy (transform.position, true);
			}
		}

		RotationTarget();

		if (!m_StopFire)
		{
			// A frozen timer keeps its value, so if it already reached zero, a shot fires as soon
			// as a target comes back.
			timeFire -= Time.deltaTime;
		}
		
		if (timeFire <= 0 && !PlayerController.Instance.isDeath)
		{
			timeFire = m_FireRate;
			InitBullet();
		}
	}

	void RotationTarget()
	{
		if (objTarget == null || !objTarget.activeInHierarchy)
		{
			m_StopFire = true;
			// With no live target, the turret eases back toward a fixed rest rotation and stops
			// firing.
			transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation (Vector3.forward, Vector3.back), ROTATE_SPEED * Time.deltaTime);
			return;
		}
		else
		{
			m_StopFire = false;
			Vector3 dir = objTarget.transform.position - transform.position;
			Quaternion rotation = Quaternion.LookRotation(dir, Vector3.back);
			// Only the Z and W parts are kept, so the turret turns only within the 2D plane.
			// Clamping Z limits how far it can swing to either side.
			rotation.x = 0;
			rotation.y = 0;
			rotation.z = Mathf.Clamp(rotation.z, -0.3f, 0.3f);
			transform.rotation = Quaternion.Lerp (transform.rotation, rotation, ROTATE_SPEED * Time.deltaTime);
		}
	}

	public void InitBullet()
	{
		GameObject go = PoolManager.Instance.GetFreeObject (PoolObject.ShadowBullet, posInitBullet.position, true, true);
		if (go.GetComponent<Bullet>()) 
		{
			go.GetComponent<Bullet> ().damage = s_TurretData.damage * damageRatio;
			go.transform.rotation = this.gameObject.transform.rotation;
		}
	}

	IEnumerator GetBossObject()
    {
		// Update never searches for targets in boss fights, so this collider's object is the only
		// target there.
		yield return new WaitUntil (() => SingletonSingle<WorldBossController>.s_Instance.bossSpawned);
		objTarget = SingletonSingle<WorldBossController>.s_Instance.boss.GetComponentInChildren<BoxCollider2D> ().gameObject;
    }
}
