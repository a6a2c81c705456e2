/*
 * Sniper child of a drone whose public methods play the shot sound and spawn a pooled sniper
 * bullet at bulletPos. Each bullet is stamped with the parent drone's current level and damage.
 */
using UnityEngine;

public class Drone_Sniper_Gun : MonoBehaviour
{
    //attach to Sniper_Gun
    //atach anim event
    public DroneController droneController;
    public Transform bulletPos;
    void Awake()
    {
        droneController = GetComponentInParent<DroneController>();
    }
    public void PlaySound()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.SniperGun1);
    }
    public void SniperFire()
    {
        GameObject bullet = PoolManager.Instance.GetFreeObject(PoolObject.BulletDroneSniper, bulletPos.position, true, true);
        bullet.GetComponent<Bullet>().level = droneController.drone.level;
        bullet.GetComponent<Bullet>().damage = droneController.drone.damage;
    }
}
