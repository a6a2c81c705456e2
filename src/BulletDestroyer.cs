/*
 * Homing missile: for delayTime seconds after each enable it drifts up at 2 units per second, then
 * each frame it turns toward a target and flies with the base Bullet movement. The target is the
 * EnemyBoss in world boss mode while the boss is alive, otherwise the nearest enemy from
 * EnemyGenerator, and it is looked up again whenever it is null or inactive. On hitting an enemy
 * it plays a sound and spawns a pooled explosion.
 */
using UnityEngine;

public class BulletDestroyer : Bullet
{
    public GameObject target;
    public float delayTime = 0.5f;
    public TrailRenderer trail;
    float m_Time;


    private void OnEnable()
    {
        Reset();
        m_Time = delayTime;
        if (trail)
            trail.Clear();
    }
    protected override void Update()
    {
        if (m_Time < 0)
        {
            if (target != null && target.activeInHierarchy)
            {
                Vector3 dir = target.transform.position - transform.position;
                Quaternion rot = Quaternion.LookRotation(dir, Vector3.back);
                // Zeroing x and y keeps only the rotation about z, so the missile turns within the
                // 2D plane.
                rot.x = 0;
                rot.y = 0;
                // speed also sets the turn rate, as the Slerp fraction per second.
                transform.rotation = Quaternion.Slerp(transform.rotation, rot, speed * Time.deltaTime);
            }
            else
            {
                if (BattleManager.Instance.WorldBoss && !SingletonSingle<WorldBossController>.s_Instance.bossDie)
                {
                    EnemyBoss boss = FindObjectOfType<EnemyBoss>();
                    target = boss != null ? boss.gameObject : null;
                    if (target == null)
                    {
                        Destroy(gameObject);
                    }
                }
                else
                {
                    target = EnemyGenerator.Instance.GetNearEnemy(transform.position, false);
                }
            }
            base.Update();
        }
        else
        {
            m_Time -= Time.deltaTime;
            transform.Translate(Vector3.up * 2 * Time.deltaTime);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy" || other.tag == "Chopper" || other.tag == "Boss")
        {
            SoundManager.Instance.PlayOnShoot(SoundType.CarExplosion2);
            PoolManager.Instance.GetFreeObject(PoolObject.BulletDestroyerExplosion, transform.position, true, true);
        }
    }
}
