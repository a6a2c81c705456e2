/*
 * Base for the turrets. It holds the fire timer and a static weapon record whose damage they read,
 * and SetBulletStats writes one damage value and sprite onto every pooled bullet of a given type.
 */
using UnityEngine;

public class TurretInfo : MonoBehaviour
{
	public static Weapon		s_TurretData;
	public SpriteRenderer		spriteRender;
	public GameObject			worldBoss;

	public float speed { get; set; }
    public float timeFire { get; set; }

    protected virtual void Start()
	{
	}

	protected void SetBulletStats(PoolObject type, int damage, Sprite sprite)
	{
		PoolObjectList listObjectById = PoolManager.Instance.GetListObjectById(type);
		for (int i = 0; i < listObjectById.amount; i++)
		{
			GameObject gameObject = listObjectById.list[i];
			Bullet component = gameObject.GetComponent<Bullet>();
            component.damage = damage;
			component.spriteRender.sprite = sprite;
		}
	}
}
