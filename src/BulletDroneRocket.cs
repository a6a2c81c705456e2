/*
 * On touching an Enemy, Chopper or Boss collider, this drone rocket plays a death sound and spawns
 * a pooled death effect 1.2 units higher.
 */
using UnityEngine;

public class BulletDroneRocket : Bullet
{
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Enemy" || other.tag == "Chopper" || other.tag == "Boss")
		{
			SoundManager.Instance.PlayOnShoot(SoundType.EnemyDie);
            PoolManager.Instance.GetFreeObject(PoolObject.EnemyDead, transform.position + new Vector3(0f,1.2f,0f), true, true);
        }
	}
}
