/*
 * Shadow bullet whose life runs as coroutine stages. After the shadowmain sprites load, it grows a
 * charge sprite to full size, then flies while cycling frames until it leaves the play box. On
 * touching an enemy, boss or chopper that has ISilentDamaged, it latches onto that target, grows
 * and shrinks a hit sprite on it, applies the damage through a callback, and deactivates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShadowBullet : Bullet
{
	/// <summary>
	/// Frames 0 to 3 are the flight animation, index SPRITE_CLAMP + 1 = 5 is the hit frame, and
	/// index 6 is the charge frame.
	/// </summary>
	public const int SPRITE_CLAMP = 4;
	public const float SCALE_CLAMP = 0.5f;
	public const float SCALE_RATIO = 0.15f;
	public const float SCALE_ORIGINAL = 1f;

	public string[] listSpritesName;
	public Sprite[] listSprites;
	public Collider2D colliderObj;

	Vector2 m_Scale = Vector2.zero;
	/// <summary>
	/// Set once latched onto a target; it switches Update to following the target and makes later
	/// trigger contacts ignored.
	/// </summary>
	bool m_HaveTarget = false;
	Transform m_Target;
	float m_FollowSpeed;

	private void Start()
	{
	}

	private void OnEnable()
	{
	    StartCoroutine(Act());
		spriteRender.gameObject.SetActive(true);
		m_HaveTarget = false;
		m_Scale = spriteRender.transform.localScale;
	}

	public void SetSprite(int i)
	{
		spriteRender.sprite = listSprites[i];
	}

	protected override void Update()
	{
		// Before a hit the Move coroutine does the flying, so Update does nothing.
		if (!m_HaveTarget)
		{
			return;
		}
		transform.position = Vector3.MoveTowards(transform.position, m_Target.transform.position, m_FollowSpeed * Time.deltaTime);
	}

	public IEnumerator PrepareBullet()
	{
		if (!gameObject.activeInHierarchy)
		{
			yield return null;
		}
		spriteRender.sprite = listSprites[6];
		while (m_Scale.x < SCALE_ORIGINAL)
		{
			spriteRender.transform.localScale = new Vector3(m_Scale.x += SCALE_RATIO, m_Scale.y += SCALE_RATIO);
			yield return new WaitForSeconds(0.1f);
		}
		if (gameObject.activeInHierarchy)
		{
            StartCoroutine(Shoot());
            StartCoroutine(Move());
		}
    }

	public IEnumerator Shoot()
	{
		if (!gameObject.activeInHierarchy)
		{
			yield return null;
		}
		var id = 0;
		while (!Out())
		{
			// Only the first SPRITE_CLAMP frames loop: ids 0, 1, 2, 3, 4 show frames 0, 1, 2, 3,
			// 0.
			spriteRender.sprite = listSprites[id % SPRITE_CLAMP];
			id++;
			yield return new WaitForSeconds(0.1f);
		}

		// Deactivating the object also stops its other running coroutines, including Move.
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
		return transform.position.y > 5f || transform.position.y < -5f || transform.position.x > 3f || transform.position.x < -3f;
	}

	/// <summary>
	/// Snaps onto the target and stores its transform and thisSpeed for Update to follow, then
	/// grows the hit sprite. If the target deactivates during growth, the bullet deactivates as
	/// well and no damage is dealt.
	/// </summary>
	public IEnumerator Hit(System.Action callback = null, ISilentDamaged target = null)
	{
		if (!gameObject.activeInHierarchy)
		{
			yield return null;
		}
		spriteRender.gameObject.SetActive(true);
		spriteRender.transform.localScale = new Vector2(SCALE_CLAMP, SCALE_CLAMP);
		spriteRender.sprite = listSprites[SPRITE_CLAMP + 1];

		m_Scale = spriteRender.transform.localScale;

		if (target != null)
		{
			m_HaveTarget = true;
			transform.position = target.transform.position;
			m_Target = target.transform;
			m_FollowSpeed = target.thisSpeed;
		}

		// Growth from 0.5 in steps of 0.15 gives 0.65, 0.8, 0.95, 1.1, so four steps about 0.2 s
		// apart, ending slightly above 1.
		while (m_Scale.x < SCALE_ORIGINAL)
		{
			spriteRender.transform.localScale = new Vector3(m_Scale.x += SCALE_RATIO, m_Scale.y += SCALE_RATIO);
			if (!target.gameObject.activeInHierarchy)
			{
				gameObject.SetActive(false);
				break;
			}
			yield return new WaitForSeconds(0.05f);
		}
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(ProcessDamage(callback, target));
        }
	}

	/// <summary>
	/// Shrinks the sprite back toward SCALE_CLAMP in 0.15 steps every 0.05 s, then runs the
	/// callback and deactivates; if the target deactivates while shrinking, the loop ends early but
	/// the callback still runs.
	/// </summary>
	public IEnumerator ProcessDamage(System.Action callback, ISilentDamaged target = null)
	{
		if (!gameObject.activeInHierarchy)
		{
			yield return null;
		}
		spriteRender.gameObject.SetActive(true);
		m_Scale = spriteRender.transform.localScale;

		if (target != null)
		{
			m_HaveTarget = true;
			transform.position = target.transform.position;
			m_Target = target.transform;
			m_FollowSpeed = target.thisSpeed;
		}

		while (m_Scale.x > SCALE_CLAMP)
		{
			spriteRender.transform.localScale = new Vector3(m_Scale.x -= SCALE_RATIO, m_Scale.y -= SCALE_RATIO);
			if (!target.gameObject.activeInHierarchy)
			{
				break;
			}
			yield return new WaitForSeconds(0.05f);
		}
		if (callback != null)
		{
			callback();
		}
		gameObject.SetActive(false);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// A latched bullet ignores further contacts, so each shot hits only one target.
		if (m_HaveTarget)
		{
			return;
		}

		if (other.tag == "Enemy" || other.tag == "Boss" || other.tag == "Chopper")
		{
			var target = other.GetComponent<ISilentDamaged>();
			// Halts flight and the frame animation so the hit stage controls the sprite and
			// position.
			StopAllCoroutines();

			if (target != null)
			{
				// The damage is deferred: the callback runs at the end of ProcessDamage and reads
				// damage at that moment.
				StartCoroutine(Hit(() => target.SilentReceiveDamage(damage), target));
			}
		}
	}

	IEnumerator WaitLoadAssetBundle()
	{
		yield return new WaitUntil(() => SingletonTemplate<AssetBundleManager>.Instance.loadDone);
		var assetBundle = SingletonTemplate<AssetBundleManager>.Instance.assetBundleInGame[AssetBundleType.shadowmain.GetHashCode()];
		for (int i = 0; i < listSpritesName.Length; i++)
		{
			for (int j = 0; j < assetBundle.objectList.Count; j++)
			{
				if (assetBundle.objectList[j].name == listSpritesName[i] && assetBundle.objectList[j] is Sprite)
				{
					listSprites[i] = assetBundle.objectList[j] as Sprite;
					break;
				}
			}
		}
	}
    IEnumerator Act()
    {
        yield return StartCoroutine(WaitLoadAssetBundle());
         StartCoroutine(PrepareBullet());
    }
}
