/*
 * On touching an Enemy or Chopper, attaches a pooled slow effect to the target and, if it has an
 * Enemy component, slows it; Boss tags get no effect.
 */
using UnityEngine;

public class BulletDroneSlow : Bullet
{
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Enemy" || other.tag == "Chopper")
		{
			GameObject slow = PoolManager.Instance.GetFreeObject(PoolObject.EffectSlow,
				other.transform.position, true, true);
			slow.GetComponent<EffectSlow>().SetTarget(other.gameObject);

			var enemy = other.gameObject.GetComponent<Enemy>();
			if (enemy != null)
			{
				enemy.EnableSlow();
			}
		}
	}
}
