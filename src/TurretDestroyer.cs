/*
 * Fires a volley of three pooled destroyer bullets every 1.6 seconds while the pointer is held.
 * Each bullet leaves from one of three muzzle points, 0.4 s apart. Each gets 1.5× the shared
 * turret damage, and its target is the enemy nearest the turret at the moment it spawns.
 */
using System.Collections;
using UnityEngine;

public class TurretDestroyer : TurretInfo
{
	public Transform[]		posInitBullet;
	private float			m_FireRate = 1.6f;
	private GameObject		m_ObjTemp;

	protected override void Start()
	{
        base.Start();
    }

	private void Update()
	{
		if (PlayerController.Instance && PlayerController.Instance.isPointerDown)
		{
			timeFire -= Time.deltaTime;
			if (timeFire <= 0f)
			{
				timeFire = m_FireRate;
				StartCoroutine(InitBullet());
			}
		}
	}

	private void SetBulletPos(Vector3 position, GameObject target)
	{
		// A shot is skipped when the player is missing or not playing. This can happen mid-volley,
		// because the coroutine spans 0.8 seconds.
		if (!(bool)PlayerController.Instance || !PlayerController.Instance.IsPlay)
		{
			return;
		}
		SoundManager.Instance.PlayOnShoot(SoundType.FireHit);
		GameObject freeObject = PoolManager.Instance.GetFreeObject(PoolObject.BulletDestroyer, position, true, true);
		if (!(freeObject == null))
		{
			BulletDestroyer component = freeObject.GetComponent<BulletDestroyer>();
            // Damage is rounded to an integer, e.g. damage 10 gives 15.
            component.damage = Mathf.RoundToInt((float)s_TurretData.damage * 1.5f);
			component.target = target;
		}
	}

	private IEnumerator InitBullet()
	{
		SetBulletPos(posInitBullet[0].position, EnemyGenerator.Instance.GetNearEnemy(base.transform.position, false));
		yield return new WaitForSeconds(0.4f);
		SetBulletPos(posInitBullet[1].position, EnemyGenerator.Instance.GetNearEnemy(base.transform.position, false));
		yield return new WaitForSeconds(0.4f);
		SetBulletPos(posInitBullet[2].position, EnemyGenerator.Instance.GetNearEnemy(base.transform.position, false));
	}
}
