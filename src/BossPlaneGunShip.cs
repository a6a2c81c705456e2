/*
 * Aims a boss gun toward the player each frame and fires a timed volley every four seconds while
 * enabled: two bullets, then a right and a left rocket. Damage comes from SetDamage, with rockets
 * dealing double. Disabling the component stops aiming and cancels every pending shot.
 */
using UnityEngine;

public class BossPlaneGunShip : MonoBehaviour
{
	public Transform ShootPosition;
	public Transform RocketPositionLeft;
	public Transform RocketPositionRight;
	public Transform ShadowGun;

	private Vector3 m_Distance;
	private Quaternion m_Direction;
	private bool m_IsRotateGun;
	private int m_Damage;

	private void OnEnable()
	{
		m_IsRotateGun = true;
		// First volley 2 seconds after enabling, then every 4 seconds.
		InvokeRepeating("Fire", 2f,4f);
	}

	private void Update()
	{
		if (PlayerController.Instance.CurrentPercentHealth <= 0.0) 
        {
			return;
		}
		RotationGun();
	}

	public void RotationGun()
	{
		if (!this.m_IsRotateGun)
		{
			return;
		}
		// Aims like the plane body but with a 0.05 Slerp factor, so the gun turns five times
		// faster; the shadow gun copies the result.
		this.m_Distance = PlayerController.Instance.GetPosition() / 2f - base.transform.position;
		this.m_Direction = Quaternion.LookRotation(this.m_Distance, Vector3.forward);
		this.m_Direction.x = 0f;
		this.m_Direction.y = 0f;
        this.transform.rotation = Quaternion.Slerp(base.transform.rotation, this.m_Direction, 0.05f);
        ShadowGun.rotation = this.transform.rotation;
	}

	private void Fire() 
	{
		Shoot();
		// Bullets at 0 and 0.3 seconds, right rocket at 1.3, left rocket at 2.0, all inside the
		// 4-second repeat.
		Invoke("Shoot", 0.3f);
		Invoke("ShootRocketRight", 1.3f);
		Invoke("ShootRocketLeft", 2f);
	}

	//Lan bullet
	private void Shoot()
	{
		PlaySoundFxFire();
		Vector3 b = PlayerController.Instance.GetPosition() - this.transform.position;
		Quaternion rhs = Quaternion.LookRotation(b, Vector3.forward);
		rhs.x = 0f;
		rhs.y = 0f;

		GameObject freeObject = PoolManager.Instance.GetFreeObject(PoolObject.PlaneBullet, this.ShootPosition.position, true, true);
		TankBullet component = freeObject.GetComponent<TankBullet>();
		component.speed = 8f;
		// The bullet takes the gun's current angle turned 180 degrees about z.
		component.transform.eulerAngles = base.transform.eulerAngles + (Vector3.forward * 180f);
		component.damage = this.m_Damage;
	}

	private void ShootRocketRight()
	{
		PlaySoundFxFire();
		GameObject freeObject = PoolManager.Instance.GetFreeObject(PoolObject.PlaneRocket, this.RocketPositionRight.position, true, true);
		freeObject.transform.eulerAngles = transform.eulerAngles + (Vector3.forward * 180f);
		// Rockets deal twice the set damage, e.g. 60 becomes 120.
		freeObject.GetComponent<Rocket>().damage = this.m_Damage * 2;
		freeObject.SetActive(true);
	}

	private void ShootRocketLeft()
	{
		PlaySoundFxFire();
		GameObject freeObject = PoolManager.Instance.GetFreeObject(PoolObject.PlaneRocket, this.RocketPositionLeft.position, true, true);
		freeObject.transform.eulerAngles = transform.eulerAngles + (Vector3.forward * 180f);
		freeObject.GetComponent<Rocket>().damage = this.m_Damage * 2;
	}

	public void  OnDisable()
	{
		m_IsRotateGun = false;
		// Also drops any Shoot or rocket calls still pending from the last volley.
		CancelInvoke();
    }

	public void SetDamage(int _damage)
	{
		m_Damage = _damage;
	}

	private void PlaySoundFxFire()
	{
		// Integer Random.Range excludes the upper bound, so rad is 1 to 4 and each of the four
		// sounds is equally likely.
		int rad = Random.Range(1, 5);
		if (rad == 1) 
        {
            SoundManager.Instance.PlayOnShoot(SoundType.CanonBoss);
        }
		else
		{
			if(rad == 2)
            {
                SoundManager.Instance.PlayOnShoot(SoundType.Machinegun1);
            }
			else
			{
				if (rad == 3)
                {
                    SoundManager.Instance.PlayOnShoot(SoundType.Machinegun2);
                }
                else
				{
                    SoundManager.Instance.PlayOnShoot(SoundType.Machinegun3);
                }
			}
		}
	}
}
