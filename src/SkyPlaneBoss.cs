/*
 * Flies the sky plane boss group along a curved two-point path on enable and, once the tween
 * reports waypoint 1, launches rockets one by one at fixed target points. Bullets are spawned from
 * every muzzle by ShootBullet, which SkyPlaneBossGroup forwards to; pressing Space fires the
 * GunShoot animator trigger.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class SkyPlaneBoss : EnemyBoss
{
    public const float ROCKET_FIRE_RATE = 0.5f;
    public const string BULLET_SHOOT_TRIGGER = "GunShoot";

    [Header("Sky Plane")]
    public Transform[] rocketStartPosition;
    public Vector3[] staticRocketPosition;
    public Transform[] bulletStartPosition;

    public Vector3 firstDestination;
    public Vector3 finalDestination;
    public Animator animator;

    public float speed;
    public float rotateSpeed;
    bool m_FirstRotate;

	void Start()
	{ 
	}

    protected override void OnEnable()
    {
        base.OnEnable();
        FirstMove();
    }

	void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            animator.SetTrigger(BULLET_SHOOT_TRIGGER);
        }
    }

    #region SkyPlaneMoving
    
    public void FirstMove()
    {
        // 4-second Catmull-Rom path in top-down 2D mode, looking 0.5 ahead along the path.
        bossGroup.transform.DOPath(new Vector3[2] { firstDestination, finalDestination }, 4, PathType.CatmullRom, PathMode.TopDown2D)
            .SetLookAt(0.5f, null, new Vector3? (Vector3.left)).OnWaypointChange(delegate(int wp)
            {
                if (wp == 1)
                {
                   StartCoroutine(StaticShoot());
                }
            });
    }

    #endregion

    public void FireRocket (ShootType _type)
	{
		// Curve and Straight each call their own method; Static does nothing here.
		if (_type == ShootType.Curve) 
		{
			CurveShoot ();
		
		}

		if (_type == ShootType.Straight) 
		{
			StraightShoot ();
		}

	}

	public void CurveShoot()
	{
	}

	public void StraightShoot()
	{
	}

	public IEnumerator StaticShoot()
	{
        yield return new WaitForSeconds(ROCKET_FIRE_RATE);

		// Launchers are reused in turn: five targets with two launchers use launchers 0, 1, 0, 1,
		// 0, half a second apart.
		for (int i = 0; i < staticRocketPosition.Length; i++) 
		{
			SpawnRocket (rocketStartPosition [i % rocketStartPosition.Length].position, staticRocketPosition [i]).Setup (staticRocketPosition[i], ShootType.Static);
            yield return new WaitForSeconds (ROCKET_FIRE_RATE);
		}
	}

	public SkyPlaneRocket SpawnRocket(Vector3 _spawnPos, Vector3 _target)
	{
		// The caller sets the rocket's target through Setup on the returned component.
		GameObject itemClone = PoolManager.Instance.GetFreeObject (PoolObject.SkyPlaneRocket, _spawnPos, true, true);
		SkyPlaneRocket skyPlaneRocket = itemClone.GetComponent<SkyPlaneRocket>();
		return skyPlaneRocket;
	}

	public void ShootBullet()
	{
		for (int i = 0; i < bulletStartPosition.Length; i++) 
		{
			PoolManager.Instance.GetFreeObject(PoolObject.SkyPlaneBullet, bulletStartPosition[i].position, true, true);
		}
	}
}
