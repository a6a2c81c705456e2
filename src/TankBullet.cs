/*
 * Bullet whose sprite is chosen by index; indexes past the list are ignored.
 */
using UnityEngine;

public class TankBullet : Bullet
{
	public Sprite[] listSprite;

	public void SetSprite(int index)
	{
		if (index >= listSprite.Length)
		{
			return;
		}
		this.spriteRender.sprite = this.listSprite[index];
	}
}
