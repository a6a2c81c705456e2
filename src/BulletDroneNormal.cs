/*
 * Plain drone bullet; all movement and off-screen deactivation come from Bullet.
 */
using UnityEngine;

public class BulletDroneNormal : Bullet
{
}
