/*
 * A cannon shell that copies its sprite's sorting layer and order onto its trail, so the trail
 * draws with the sprite. Once it falls below y -3.38, it spawns a pooled explosion and
 * deactivates.
 */
using UnityEngine;

public class CruiserCanonBullet : Bullet {
	void OnEnable()
	{
	}
	// Use this for initialization
	void Start () {
		TrailRenderer trail = GetComponent<TrailRenderer>();
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();

		trail.sortingLayerName = sprite.sortingLayerName;
		trail.sortingOrder = sprite.sortingOrder;
	}

	protected override void Update () {
		base.Update();
		// Below this height, the shell explodes and returns itself to the pool by deactivating.
		if (transform.position.y < -3.38f) {
			CallExplosion();
			gameObject.SetActive(false);
		}	
	}

	void CallExplosion()
	{
		SoundManager.Instance.PlayOnShoot(SoundType.EnemyDie);
		GameObject explosion = PoolManager.Instance.GetFreeObjectById(PoolObject.EnemyDead, true);
		explosion.transform.position = transform.position;
		explosion.SetActive(true);
	}
}
