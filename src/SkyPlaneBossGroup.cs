/*
 * Forwards Shoot to the boss, which fires from each bullet muzzle.
 */
using UnityEngine;

public class SkyPlaneBossGroup : MonoBehaviour
{
	public SkyPlaneBoss boss;  

	public void Shoot()
	{
		boss.ShootBullet();
	}
}
