/*
 * Enemy turret that turns toward the player each frame and, after Init, fires two pooled
 * TankBullet shots 0.3 s apart every 2 seconds. IsStopRotate stops both turning and firing and is
 * cleared on each enable; disabling cancels pending shots, and shadow turrets never start firing.
 */
using UnityEngine;

public class Turret : MonoBehaviour
{
    public const float SHOOT_COOLDOWN = 2f;
    public Transform BulletStart;
    public Animator AnimEffectFire;
    public bool IsStopRotate;
    
    public int damage;
    public int baseDamage = 35;
    public int damageByLevel = 6;
    public float Speed = 5f;
    public bool IsShadow;

    float m_RawLerp = 0;
    float m_Lerp = 0;

    public void Init()
    {
        if (!IsShadow)
        {
            AnimEffectFire.enabled = false;
            AnimEffectFire.enabled = true;
            // Shoot is invoked by name, so renaming the method stops firing without a compile
            // error.
            InvokeRepeating("Shoot", 2f, 2f);
        }
    }

    public void SetDamage(int _damage)
    {
        damage = _damage;
    }

    void OnEnable()
    {
        IsStopRotate = false;
    }

    void Update()
    {
        Look();
    }

    void Look()
    {
        if (IsStopRotate)
        {
            return;
        }
        // m_RawLerp is never reset, so the Slerp fraction ramps from 0 to 1 over 1/Speed seconds
        // (0.2 s at Speed 5), after which the turret snaps straight at the player.
        m_RawLerp += Time.deltaTime * Speed;
        m_Lerp = Mathf.Min(m_RawLerp, 1f);
        Vector3 dir = PlayerController.Instance.GetPosition() - transform.position;
        // Zeroing x and y after LookRotation keeps only the rotation about z, for 2D aiming.
        Quaternion rot = Quaternion.LookRotation(dir, Vector3.forward);
        rot.x = 0;
        rot.y = 0;
        transform.rotation = Quaternion.Slerp(transform.rotation, rot, m_Lerp);
    }

    void Shoot()
    {
        Fire();
        Invoke("Fire", 0.3f);
    }

    void Fire()
    {
        if (IsStopRotate)
        {
            return;
        }
        
        PlaySoundFXFire();
        
        Vector3 dir = PlayerController.Instance.GetPosition() - transform.position;
        Quaternion rot = Quaternion.LookRotation(dir, Vector3.forward);
        rot.x = 0;
        rot.y = 0;

        GameObject bullet = PoolManager.Instance.GetFreeObject(PoolObject.TankBullet, BulletStart.position, true, true);

        TankBullet bulletTurret = bullet.GetComponent<TankBullet>();
        // The bullet's sprite is picked by the current boss level from DataManager.
        int level = DataManager.s_Instance.GetCurrentBossLevel();
        bulletTurret.damage = this.damage;
        bulletTurret.SetSprite(level);
        // The bullet is turned 180 degrees from the turret's own facing.
        bulletTurret.transform.eulerAngles = transform.eulerAngles + 180 * Vector3.forward;
        
    }

    public void OnDisable()
    {
        CancelInvoke();
    }
    
    private void PlaySoundFXFire()
    {
        // The integer Random.Range excludes its upper bound, so index is 1 to 4, with each sound
        // equally likely.
        var index = Random.Range(1, 5);

        if (index == 1)
        {
            SoundManager.Instance.PlayOnShoot(SoundType.CanonBoss);
        }
        else if (index == 2)
        {
            SoundManager.Instance.PlayOnShoot(SoundType.Machinegun1);
        }
        else if (index == 3)
        {
            SoundManager.Instance.PlayOnShoot(SoundType.Machinegun2);
        }
        else
        {
            SoundManager.Instance.PlayOnShoot(SoundType.Machinegun3);
        }
    }
}
