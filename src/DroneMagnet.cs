/*
 * Magnet child of a drone. When it wakes it copies the parent drone's type, level and damage and
 * sizes its trigger circle from the damage. Any pickup entering the circle, except score
 * multipliers, is flagged to move to its target.
 */
using UnityEngine;

public class DroneMagnet : BulletDrone
{
    public DroneController droneController;
    public Drone drone;
    public CircleCollider2D cirCollider;
    public GameObject effectMagnet;
    
    void Awake()
    {
        droneController = GetComponentInParent<DroneController>();
        drone = droneController.drone;
        type = drone.type;
        level = drone.level;
        damage = drone.damage;
        // Damage doubles as the pull range, e.g. damage 14 gives a radius of 2.
        cirCollider.radius = damage / 7f;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        PickUp pickUp = other.gameObject.GetComponent<PickUp>();
        if (pickUp == null)
        {
            return;
        }
        if (pickUp.Type == PickUpType.ScoreX2 || pickUp.Type == PickUpType.ScoreX3 ||
            pickUp.Type == PickUpType.ScoreX4 || pickUp.Type == PickUpType.ScoreX5)
        {
            return;
        }
        pickUp.isMoveTarget = true;
    }

}
