/*
 * Turns a turret toward the player every frame and, while enabled, fires three-shot bursts of
 * pooled bulletType bullets from Pos_Init_Bullet. OnEnable schedules the repeating burst and
 * OnDisable cancels it, so a reused gun starts a fresh schedule each time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Gun : MonoBehaviour
{
    public Transform Pos_Init_Bullet;
    public PoolObject bulletType;

    GameObject Player;
    /// <summary>
    /// Each bullet's damage is this base plus the player's upgrade level.
    /// </summary>
    private int m_BulletBaseDamage = 7;

    private void OnEnable()
    {        
        // The first burst comes after 1 to 2 s, then one every 3 s.
        InvokeRepeating("StartInitBullets", Random.Range(1f, 2f), 3f);
    }
    private void OnDisable()
    {
        // Cancels every Invoke on this component, so enabling again does not stack schedules.
        CancelInvoke();
    }

    void Update()
    {
        RotateTargetPlayer();
    }
    private void RotateTargetPlayer()
    {
        GameObject player = PlayerController.Instance.gameObject;

        Vector3 vectorToTarget = player.transform.position - transform.position;
        Quaternion wantedRotation = Quaternion.LookRotation(vectorToTarget, -Vector3.forward);

        wantedRotation.x = 0f;
        wantedRotation.y = 0f;

        // With t = 7 * deltaTime the turret covers about 12% of the remaining angle per frame at
        // 60 fps, turning much faster than a chopper body.
        transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, 7 * Time.deltaTime);
    }

    void StartInitBullets()
    {
        StartCoroutine(InitBullet());
    }

    IEnumerator InitBullet()
    {
        // Three shots 0.15 s apart make a burst of about 0.3 s, well inside the 3 s repeat.
        for (int i = 0; i < 3; i++)
        {
            Bullet();
            yield return new WaitForSeconds(0.15f);
        }
    }

    void Bullet()
    {
        PlaySoundEffectShot();
        GameObject go = PoolManager.Instance.GetFreeObject(bulletType, Pos_Init_Bullet.position);
        // The bullet takes the turret's current rotation, so it fires wherever the turret is
        // facing.
        go.transform.rotation = transform.rotation;
        Bullet bullet = go.GetComponent<Bullet>();
        // The int cast drops any fraction of the upgrade level; with level 2 the damage is 9.
        bullet.damage = m_BulletBaseDamage + (int)BattleManager.Instance.GetPlayerUpgradeLevel();
    }

    void PlaySoundEffectShot()
    {
        // Integer Range(0, 3) gives 0 to 2, picking each machine gun sound with equal chance.
        switch (Random.Range(0, 3))
        {
            case 0:
                SoundManager.Instance.PlayOnShoot(SoundType.Machinegun1);
                break;
            case 1:
                SoundManager.Instance.PlayOnShoot(SoundType.Machinegun2);
                break;
            case 2:
                SoundManager.Instance.PlayOnShoot(SoundType.Machinegun3);
                break;
        }
    }
}
