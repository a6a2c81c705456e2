using UnityEngine;

[System.Serializable]
public class Drone
{
    public DroneSide nav;
    public DroneType type;
    public int index;
    public int level; // Base on data from DataManager, 0 level mean buy.
    public int price; // Only used to buy.
    public int damage;// How hard it hit. Used to calculate.
    public float speedShoot;// Rate per second, attack interval.
}
