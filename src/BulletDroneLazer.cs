/*
 * Laser drone weapon with a collider, a particle effect and a method that plays the laser sound.
 */
using UnityEngine;

public class BulletDroneLazer : BulletDrone {

    public BoxCollider2D boxCollider;

    public ParticleSystem effect;

    public void PlaySound()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.LazerGun);
    }

}
