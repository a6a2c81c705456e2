/*
 * Enemy-fired bullet with no behavior beyond the base Bullet.
 */
using UnityEngine;

public class BulletEnemy : Bullet
{
}
