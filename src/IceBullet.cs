/*
 * Ice bullet run by coroutines: on each enable it waits for asset bundles to finish loading, swaps
 * in sprites by name, then starts one coroutine that cycles sprites every 0.1 s and one that moves
 * it each frame. Both loops end once it leaves the play box, and the sprite loop then deactivates
 * it. Enemies hit are frozen or, if already frozen, killed; a boss takes damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IceBullet : Bullet
{
    public SpriteRenderer spriteRenderer;

    public Sprite[] bullets;

    public string[] bulletsNames;

    private void OnEnable()
    {
        StartCoroutine(BulletAct());
    }
    
    
    IEnumerator Shoot()
    {
        int id = 0;
        while (!Out())
        {
            // The modulo loops the frames: with 3 sprites, ticks 0, 1, 2, 3 show frames 0, 1, 2,
            // 0.
            spriteRenderer.sprite = bullets[id % bullets.Length];
            id++;
            yield return new WaitForSeconds(0.1f);
        }

        gameObject.SetActive(false);
    }

    public IEnumerator Move()
    {
        while (!Out())
        {
            transform.position += transform.up * speed * Time.deltaTime;
            yield return null;
        }
    }

    public bool Out()
    {
        return transform.position.y > 5f || transform.position.y < -5f || transform.position.x > 3f ||
               transform.position.x < -3f;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {
            var enemy = other.gameObject.GetComponent<Enemy>();
            if (enemy)
            {
                // A second hit on an already frozen enemy kills it; the first only freezes it
                // through EnemyGenerator.
                if (enemy.IsFreeze)                
                {
                    enemy.Die(false);
                }
                else
                {
                    EnemyGenerator.Instance.FreezeEnemy(enemy);
                }
                gameObject.SetActive(false);
            }
        }

        if (other.CompareTag("Boss"))
        {
            other.GetComponent<EnemyBoss>().ReceiveDamage(this.damage);
            gameObject.SetActive(false);
        }
    }

    IEnumerator WaitLoadAssetBundle()
    {
        yield return new WaitUntil(() => SingletonTemplate<AssetBundleManager>.Instance.loadDone);
        // The bundle list is indexed by the enum's hash code, which for an enum is its underlying
        // integer value.
        var assetBundle = SingletonTemplate<AssetBundleManager>.Instance.assetBundleInGame[AssetBundleType.christmasmain.GetHashCode()];
        for (int i = 0; i < bulletsNames.Length; i++)
        {
            for (int j = 0; j < assetBundle.objectList.Count; j++)
            {
                // Each name takes the first Sprite in the bundle with that name; a name with no
                // match leaves the existing sprite in bullets[i].
                if (assetBundle.objectList[j].name == bulletsNames[i] && assetBundle.objectList[j] is Sprite)
                {
                    bullets[i] = assetBundle.objectList[j] as Sprite;
                    break;
                }
            }
        }
    }
    IEnumerator BulletAct()
    {
        // Waiting for the load coroutine ensures the sprites are swapped before the animation
        // starts.
        yield return StartCoroutine(WaitLoadAssetBundle());
        StartCoroutine(Shoot());
        StartCoroutine(Move());
    }
}
