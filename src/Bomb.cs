/*
 * Swaps the bomb's sprite to match the current road theme each time it is enabled. When told it
 * has landed, it hides its container, shakes the camera, plays the explosion sound and spawns a
 * pooled death effect at its position. A player who touches its trigger takes `damage` unless
 * immortal or in shadow mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bomb : MonoBehaviour
{
    public Sprite bombNormal;
    public Sprite bombHalloween;
    public GameObject container;

    public int damage = 100;
	// Use this for initialization
	void OnEnable ()
	{
	    if (BattleManager.Instance.CurrentRoadColor == RoadEnum.Halloween)
	    {
            GetComponent<SpriteRenderer>().sprite = bombHalloween;
	    }
	    else
	    {
            GetComponent<SpriteRenderer>().sprite = bombNormal;
        }
    }
	
	public void OnGround()
    {
        StartCoroutine(Explosion(0.1f));
    }

    IEnumerator Explosion(float delay)
    {
        ShakeCamera.Instance.Shake(0);
        container.SetActive(false);
        SoundManager.Instance.PlayOnShoot(SoundType.Bomb_explosion);
        PoolManager.Instance.GetFreeObject(PoolObject.EnemyDead, transform.position);
        yield return null;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerController playerController = other.gameObject.GetComponent<PlayerController>();
            // Immunity is checked on the touching collider's own controller, but the damage goes
            // through the shared `PlayerController.Instance`.
            if (playerController.IsImmortal() || playerController.IsShadowMode())
            {
                return;
            }
            PlayerController.Instance.GetDamage(damage);
        }
    }
}
