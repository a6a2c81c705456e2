/*
 * While the pointer is held and the battle is not paused, runs a cycle every 1.5 seconds. A fire
 * effect shows, then after 0.3 s a laser object appears for 0.75 s; the laser bullet's damage is
 * set to twice the shared damage. If the player is dead, both objects are hidden instead.
 */
using System.Collections;
using UnityEngine;

public class TurretLaser : TurretInfo
{
	public Transform posInitBullet;
	public GameObject effectFire;
	public GameObject bulletLaser;
	public BulletDrone bullet;
	private float m_FireRate = 1.5f;

	protected override void Start()
	{
		base.Start();
	}

	private void OnEnable()
	{
		effectFire.SetActive(false);
		bulletLaser.SetActive(false);
	}

	private void Update()
	{
		if ((bool)PlayerController.Instance && PlayerController.Instance.isPointerDown && !BattleManager.Instance.IsPause)
		{
			timeFire -= Time.deltaTime;
			if (timeFire <= 0f)
			{
				timeFire = m_FireRate;
				StartCoroutine(InitBullet());
			}
		}
	}

	private IEnumerator InitBullet()
	{
		if (PlayerController.Instance.isDeath)
		{
			effectFire.SetActive(false);
			bulletLaser.SetActive(false);
			yield return null;
			yield break;
		}
		bullet.damage = s_TurretData.damage * 2;
		effectFire.SetActive(true);
		yield return new WaitForSeconds(0.3f);
		bulletLaser.SetActive(true);
		yield return new WaitForSeconds(0.75f);
		effectFire.SetActive(false);
		bulletLaser.SetActive(false);
	}
}
