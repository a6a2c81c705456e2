/*
 * Holds a drone type plus damage and level values assigned at runtime.
 */
using UnityEngine;

public class BulletDrone : MonoBehaviour
{

    public DroneType type;

    public int damage
    {
        get;
        set;
    }

    public int level
    {
        get;
        set;
    }
}
