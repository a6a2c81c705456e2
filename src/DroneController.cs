/*
 * Runs one side's drone in battle. Start reads the selected drone and its level from DataManager,
 * hides the object if the level is zero, then sets the body sprites, the horizontal limits and the
 * weapon child that matches the drone type. A caller drives it each frame through Process, which
 * counts down the fire timer while the player holds the pointer and is alive, and eases the drone
 * toward its anchor clamped between the limits. Firing either spawns pooled bullets or triggers a
 * "Fire" animation on a weapon child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum DroneSide
{
    Left, Right,
    None,
}
public class DroneController : MonoBehaviour
{
    public PoolManager poolManager;
    public PlayerController playerController;
    public DroneSide nav;
    public Drone drone;
    public Transform dronePosition;


    public GameObject Player;
    public GameObject posInitBullet;
    public SpriteRenderer droneBodySprite, droneShadowSprite;
    public GameObject bulletLazer;
    public GameObject sniperGun;
    public GameObject healLight;
    public GameObject hammer;
    public GameObject magnet;
    public BulletDroneLazer bulletFlame;
    /// <summary>
    /// Units per second the drone moves toward its anchor.
    /// </summary>
    private float m_Speed = 8.0f;
    private Sprite m_DroneBulletSprite;

    /// <summary>
    /// World-space limits of which only x is used; the right limit mirrors the left about x = 0.
    /// </summary>
    private Vector2 m_Position_Limit_Left, m_Position_Limit_Right;
    private float m_CountTimeFire;
    /// <summary>
    /// Seconds between shots, copied from the drone's speedShoot in ConfigBullet.
    /// </summary>
    float m_FireRate;
    int m_level;

    void Start()
    {
        // GetDroneData must run first, because the sprite and bullet setup below read the drone it
        // fills in; ConfigBullet then sets the delay before the first shot.
        GetDroneData();
        ConfigSpriteDrone();
        m_CountTimeFire = 0.1f;
        ConfigDroneMove();
        ConfigBullet();
    }

    void GetDroneData()
    {
        int index = DataManager.s_Instance.GetCurrentDrone(nav);
        m_level = DataManager.s_Instance.GetDroneLevelByIndex(index, nav);
        // A level of zero means the slot is empty: the object is hidden, but the rest of Start
        // still runs on the loaded data.
        gameObject.SetActive(m_level > 0);

        drone = DataManager.s_Instance.GetDroneData(index, m_level);
        // The type is set from the selection index, so the DroneType order must match the index
        // order.
        drone.type = (DroneType)index;
        if (m_level > 0)
        {
            if (BattleManager.Instance.WorldBoss)
            {
                GoogleAnalyticsControl.instance.LogEvent(TypeAnalyticsEvent.DroneUsing, "World boss", drone.type.ToString(), drone.level);
            }
            else
            {
                GoogleAnalyticsControl.instance.LogEvent(TypeAnalyticsEvent.DroneUsing, "Endless mode", drone.type.ToString(), drone.level);
            }
        }
    }
    /// <summary>
    /// Also overwrites m_level, the field Process checks, with the level for the side passed in.
    /// </summary>
    public bool CheckHasDrone(DroneSide nav)
    {
        int index = DataManager.s_Instance.GetCurrentDrone(nav);
        m_level = DataManager.s_Instance.GetDroneLevelByIndex(index, nav);
        return m_level > 0;
    }
    public void Process()
    {
        // Empty slot: no shooting and no movement.
        if (m_level == 0)
            return;
        if (playerController.isPointerDown && !playerController.isDeath)
        {
            Shoot();
        }

        Movement();
    }
    void ConfigDroneMove()
    {
        float X_Limit_Left = playerController.GetLimitLeft();
        // Converts the player's left screen limit to world space; the 0.6 inset pulls it inward,
        // e.g. a limit at x = -3 becomes -2.4 and the right limit 2.4.
        m_Position_Limit_Left = Camera.main.ScreenToWorldPoint(new Vector2(X_Limit_Left, 0));
        m_Position_Limit_Left.x += 0.6f;
        m_Position_Limit_Right.x = -m_Position_Limit_Left.x;
    }
    void Movement()
    {
        float xPosClamp;
        Vector3 dronePos = dronePosition.position;
        // Follows the anchor's x only within the limits, keeps the anchor's y and z, and moves at
        // most m_Speed per second so sudden jumps are smoothed out.
        xPosClamp = Mathf.Clamp(dronePos.x, m_Position_Limit_Left.x, m_Position_Limit_Right.x);
        Vector3 posFinal = new Vector3(xPosClamp, dronePosition.position.y, dronePosition.position.z);
        transform.position = Vector3.MoveTowards(transform.position, posFinal, m_Speed * Time.deltaTime);

    }

    //Drone shoot interval
    void Shoot()
    {
        // Counts down only while Process calls Shoot and reloads with m_FireRate on reaching zero,
        // e.g. a rate of 0.5 gives one shot per half second of holding.
        m_CountTimeFire -= Time.deltaTime;
        if (m_CountTimeFire <= 0)
        {
            m_CountTimeFire = m_FireRate;
            InitBullet();
        }
    }

    #region Shot Bullet
    private void InitBullet()
    {
        switch (drone.type)
        {
            case DroneType.DroneBullet:
                // StartCoroutine needs an active object, so an inactive drone skips the burst.
                if (gameObject.activeInHierarchy)
                    StartCoroutine(InitBulletDroneNormal(0.15f));
                break;
            case DroneType.DroneSlow:
                GameObject bulletSlow = PoolManager.Instance.GetFreeObject(PoolObject.BulletDroneSlow, posInitBullet.transform.position, true, true);
                bulletSlow.GetComponent<Bullet>().damage = drone.damage;
                break;
            case DroneType.DroneRocket:
                SoundManager.Instance.PlayOnShoot(SoundType.CanonBoss);
                GameObject bulletRocket = PoolManager.Instance.GetFreeObject(PoolObject.BulletDroneRocket, posInitBullet.transform.position, true, true);
                bulletRocket.GetComponent<Bullet>().damage = drone.damage;
                break;
            // Laser, sniper and heal play a "Fire" animation on their child instead of spawning
            // from the pool; the laser child also gets the current level and damage here.
            case DroneType.DroneLazer:
                bulletLazer.GetComponent<Animator>().SetTrigger("Fire");
                bulletLazer.GetComponent<BulletDrone>().level = drone.level;
                bulletLazer.GetComponent<BulletDrone>().damage = drone.damage;
                break;
            case DroneType.DroneSniper:
                sniperGun.GetComponent<Animator>().SetTrigger("Fire");
                break;
            case DroneType.DroneHeal:
                healLight.GetComponent<Animator>().SetTrigger("Fire");
                break;
            case DroneType.DroneMagnet:
                break;
            case DroneType.DroneFlame:
                // Flame runs for a 0.25 second warm-up plus 2 seconds of burning.
                StartCoroutine(InitBulletDroneFlame(2f));
                break;
        }
    }
    IEnumerator InitBulletDroneFlame(float timeWait = 0.5f)
    {
        // The collider stays off while the effect starts up, is on for timeWait seconds, and is
        // switched off again when the effect stops.
        bulletFlame.boxCollider.enabled = false;
        bulletFlame.effect.Play();
        yield return new WaitForSeconds(0.25f);
        bulletFlame.boxCollider.enabled = true;
        yield return new WaitForSeconds(timeWait);
        bulletFlame.effect.Stop();
        bulletFlame.boxCollider.enabled = false;
    }
    #endregion
    void ConfigSpriteDrone()
    {
        droneBodySprite.sprite = BattleManager.Instance.resources.GetSpriteDroneType(drone.type);
        droneShadowSprite.sprite = BattleManager.Instance.resources.GetSpriteDroneShadowType(drone.type);
    }
    void ConfigBullet()
    {
        // Every weapon child is hidden first, then only the one for this drone type is shown.
        sniperGun.SetActive(false);
        bulletLazer.SetActive(false);
        healLight.SetActive(false);
        hammer.SetActive(false);
        magnet.SetActive(false);
        bulletFlame.gameObject.SetActive(false);
        // The sprite for normal bullets depends on the drone level.
        m_DroneBulletSprite = BattleManager.Instance.resources.GetSpriteDroneBulletNormal(drone.level);
        switch (drone.type)
        {
            case DroneType.DroneLazer:
                bulletLazer.SetActive(true);
                break;
            case DroneType.DroneSniper:
                sniperGun.SetActive(true);
                m_CountTimeFire = drone.speedShoot - (drone.level - 1) * 0.2f;
                break;
            case DroneType.DroneHeal:
                healLight.SetActive(true);
                break;
            case DroneType.DroneSawer:
                hammer.SetActive(true);
                hammer.GetComponent<BulletDrone>().damage = drone.damage;
                break;
            case DroneType.DroneMagnet:
                magnet.SetActive(true);
                break;
            case DroneType.DroneFlame:
                bulletFlame.damage = drone.damage;
                bulletFlame.gameObject.SetActive(true);
                bulletFlame.boxCollider.enabled = false;
                break;
        }
        m_FireRate = drone.speedShoot;
        // The first shot waits a full interval and the right drone waits half. With equal rates
        // the two alternate, e.g. a rate of 1 fires left at 1, 2, 3 and right at 0.5, 1.5, 2.5.
        m_CountTimeFire = drone.speedShoot;
        if (nav == DroneSide.Right)
        {
            m_CountTimeFire = drone.speedShoot / 2;
        }
    }

    void InitBulletNormal()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Machinegun1);
        // Unlike the other spawns this passes false, and the bullet is activated at the end, after
        // its sprite and damage are set.
        GameObject objBullet = PoolManager.Instance.GetFreeObject(PoolObject.BulletDroneNomal, posInitBullet.transform.position, false, true);
        objBullet.GetComponent<SpriteRenderer>().sprite = m_DroneBulletSprite;
        objBullet.GetComponent<Bullet>().damage = drone.damage;
        objBullet.SetActive(true);
    }
    /// <summary>
    /// Three-shot burst, with bullets at 0, 0.15 and 0.3 seconds after the timer fires.
    /// </summary>
    IEnumerator InitBulletDroneNormal(float timeWait = 0.15f)
    {
        InitBulletNormal();
        yield return new WaitForSeconds(timeWait);
        InitBulletNormal();
        yield return new WaitForSeconds(timeWait);
        InitBulletNormal();
    }
}
