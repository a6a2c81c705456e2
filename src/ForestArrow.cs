/*
 * Forest arrow: on hitting an Enemy, Chopper or Boss it plays a sound, spawns a pooled red
 * explosion and a pooled Hitfire object 1.5 units above itself, shakes the camera, copies its
 * damage into the HitFire, and deactivates.
 */
using UnityEngine;

public class ForestArrow : Bullet
{
	private void OnTriggerEnter2D(Collider2D other)
	{
		
		if (other.tag == "Enemy" || other.tag == "Chopper" || other.tag == "Boss")
		{
            SoundManager.Instance.PlayOnShoot(SoundType.CarExplosion2);
			PoolManager.Instance.GetFreeObject(PoolObject.ExplosionRed, transform.position + new Vector3(0f, 1.5f, 0f), true, true);
            GameObject fireHit = PoolManager.Instance.GetFreeObject(PoolObject.Hitfire, transform.position + new Vector3(0f,1.5f,0f), true, true);
            ShakeCamera.Instance.Shake(0f);
            HitFire hitFireDamage = fireHit.GetComponent<HitFire>();
			if (hitFireDamage)
			{
				hitFireDamage.fireDamage = damage;
			}
			gameObject.SetActive(false);
		}
	}
}
