/*
 * Fires a pooled fire bullet carrying the shared turret damage every 0.8 seconds while the pointer
 * is held down. The countdown pauses whenever the pointer is released.
 */
using UnityEngine;

public class TurretArmor : TurretInfo
{
	public Transform		posInitBullet;
	private float			m_FireRate = 0.8f;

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
				InitBullet();
			}
		}
	}

	private void InitBullet()
	{
		GameObject freeObject = PoolManager.Instance.GetFreeObject(PoolObject.BulletFire, posInitBullet.position, true, true);
		freeObject.GetComponent<Bullet>().damage = s_TurretData.damage;
		SoundManager.Instance.PlayOnShoot(SoundType.FireHit);
	}
}
