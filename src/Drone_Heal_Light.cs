using UnityEngine;

public class Drone_Heal_Light : MonoBehaviour
{
    //attach to Effect ==> Drone_Heal_Light
    public DroneController droneController;
    private void Awake()
    {
        droneController = GetComponentInParent<DroneController>();
    }
    //atach anim event
    public void PlaySound()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.HpRepair);
    }
    //atach anim event
    public void Heal()
    {
        // The heal amount is the drone's damage value, applied by an animation event.
        PlayerController.Instance.AddHealth(droneController.drone.damage);
    }
}
