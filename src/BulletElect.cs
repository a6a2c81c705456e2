/*
 * Electric bullet: on hitting an Enemy, Chopper or Boss it plays a sound, spawns a pooled HitElect
 * object 1.5 units above itself, copies its damage into that object's HitFire, and deactivates.
 */
using UnityEngine;

public class BulletElect : Bullet {


	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Enemy" || other.tag == "Chopper" || other.tag == "Boss")
		{
            SoundManager.Instance.PlayOnShoot(SoundType.CarExplosion2);
            GameObject fireHit = PoolManager.Instance.GetFreeObject(PoolObject.HitElect, transform.position + new Vector3(0f, 1.5f, 0f), true, true);
			HitFire hitFireDamage = fireHit.GetComponent<HitFire>();
			if (hitFireDamage)
			{
				hitFireDamage.fireDamage = damage;
			}
			gameObject.SetActive(false);
		}
	}
}
