/*
 * Bullet that plays an explosion sound when it touches a collider tagged Enemy, Chopper or Boss.
 */
using UnityEngine;

public class BulletArrow : Bullet
{
    public SpriteRenderer[] spriteRenders;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy" || other.tag == "Chopper" || other.tag == "Boss")
        {
            SoundManager.Instance.PlayOnShoot(SoundType.CarExplosion2);
        }
    }
}
