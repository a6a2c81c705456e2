/*
 * Fire bullet: on hitting an Enemy, Chopper or Boss it plays a sound, spawns a pooled Hitfire
 * object 1.8 units above itself, copies its damage into that object's HitFire, and deactivates.
 */
using UnityEngine;

public class BulletFire : Bullet 
{
	private void OnTriggerEnter2D(Collider2D other)
	{		
		if (other.tag == "Enemy" || other.tag == "Chopper" || other.tag == "Boss")
		{
            SoundManager.Instance.PlayOnShoot(SoundType.CarExplosion2);
            GameObject fireHit = PoolManager.Instance.GetFreeObject(PoolObject.Hitfire, transform.position + new Vector3(0f,1.8f,0f), true, true);
			HitFire hitFireDamage = fireHit.GetComponent<HitFire>();
			if (hitFireDamage)
			{
				hitFireDamage.fireDamage = damage;
			}
			gameObject.SetActive(false);
		}
	}
}
