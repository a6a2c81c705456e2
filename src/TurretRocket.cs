/*
 * Fires a pooled destroyer bullet at the enemy nearest this turret every half second, counting
 * down the inherited timeFire. Each bullet is given this turret's damage and that target.
 */
using UnityEngine;

public class TurretRocket : TurretInfo
{

	public Transform	posInitBullet;
	public int			damage = 30;

	private GameObject	m_ObjTemp;

	private float		m_FireRate = 0.5f;
	
	// Use this for initialization
	protected override void Start () 
	{
		base.Start();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The timer resets even when SetBulletPos fires nothing, so a blocked shot still costs a
		// full half-second interval.
		timeFire -= Time.deltaTime;
		if (timeFire <= 0f)
		{
			timeFire = m_FireRate;
			SetBulletPos(posInitBullet.position, EnemyGenerator.Instance.GetNearEnemy(transform.position, false));
		}
	}

	void SetBulletPos(Vector3 position, GameObject target)
	{
		if (!PlayerController.Instance || !PlayerController.Instance.IsPlay)
			return;

		// The shot sound plays before the pool fetch, so it is heard even when no free bullet is
		// returned.
		SoundManager.Instance.PlayOnShoot (SoundType.FireHit);
		GameObject go = PoolManager.Instance.GetFreeObject(PoolObject.BulletDestroyer, position, true, true);
		if (go == null)
			return;
		BulletDestroyer bullet = go.GetComponent<BulletDestroyer>();
		bullet.damage = damage;
		bullet.target = target;
	}
}
