/*
 * Runs an arrow turret whose firing is played by an animator. While the pointer is held, Update
 * restarts the "TurretArrow_Fire" state every fireRate seconds. Fire spawns a pooled arrow with
 * damage times damageRatio. On each enable, a coroutine waits for the asset bundles to load and
 * fills bulletSprite by name from the TracerMain group. InitBullet and SwitchSprite show
 * bulletSprite frames on the two bulletRender renderers.
 */
using System.Collections;
using UnityEngine;

public class TurretArrow : TurretInfo
{
	public Transform		posInitBullet;
	public SpriteRenderer[]	bulletRender;
	public Sprite[]			bulletSprite;
	public string[]			bulletSpriteName;
	public Animator			anim;
	public float			fireRate = 3.5f;
	public int				damageRatio = 8;

	private void Awake()
	{
		anim = GetComponent<Animator>();
	}
	
	private IEnumerator WaitLoadAssetBundle()
	{
		yield return new WaitUntil(() => SingletonTemplate<AssetBundleManager>.Instance.loadDone);
		AssetBundleInGame assetsInGroup = SingletonTemplate<AssetBundleManager>.Instance.assetBundleInGame[AssetBundleType.TracerMain.GetHashCode()];
		for (int j = 0; j < bulletSpriteName.Length; j++)
		{
			for (int k = 0; k < assetsInGroup.objectList.Count; k++)
			{
				if (assetsInGroup.objectList[k].name == bulletSpriteName[j] && assetsInGroup.objectList[k] is Sprite)
				{
					// Slot j takes the first sprite named bulletSpriteName[j]. A slot with no
					// match keeps its previous sprite.
					bulletSprite[j] = assetsInGroup.objectList[k] as Sprite;
					break;
				}
			}
		}
	}

	protected override void Start()
	{
		base.Start();
		timeFire = fireRate;
	}

	private void OnEnable()
	{
		StartCoroutine(WaitLoadAssetBundle());
		timeFire = fireRate;
	}

	public void Fire()
	{
		GameObject freeObject = PoolManager.Instance.GetFreeObject(PoolObject.BulletArrow, posInitBullet.position + new Vector3(0f, 0.7f, 0f), true, true);
		BulletArrow component = freeObject.GetComponent<BulletArrow>();
		component.damage = s_TurretData.damage * damageRatio;
		SpriteRenderer[] array = component.spriteRenders;
		foreach (SpriteRenderer spriteRenderer in array)
		{
			// Only arrow renderers without a sprite are given one, taken from slot 6 of
			// bulletSprite.
			if (!spriteRenderer.sprite)
			{
				spriteRenderer.sprite = bulletSprite[6];
			}
		}
		SoundManager.Instance.PlayOnShoot(SoundType.FireHit);
	}

	public void SwitchSprite(int id)
	{
		bulletRender[0].sprite = bulletSprite[id];
		bulletRender[1].sprite = bulletSprite[id];
	}

	private void Update()
	{
		if (PlayerController.Instance && PlayerController.Instance.isPointerDown)
		{
			timeFire -= Time.deltaTime;
			if (timeFire <= 0f)
			{
				timeFire = fireRate;
				// A zero-length crossfade switches to the firing state immediately.
				anim.CrossFade("TurretArrow_Fire", 0f);
			}
		}
	}

	private IEnumerator InitBullet()
	{
		bulletRender[0].enabled = true;
		bulletRender[1].enabled = true;
		// Steps through every sprite frame at 0.2 s each, so 7 frames take 1.4 s, then hides both
		// renderers.
		for (int i = 0; i < bulletSprite.Length; i++)
		{
			bulletRender[0].sprite = bulletSprite[i];
			bulletRender[1].sprite = bulletSprite[i];
			yield return new WaitForSeconds(0.2f);
		}
		bulletRender[0].enabled = false;
		bulletRender[1].enabled = false;
	}
}
