/*
 * Area damage applied once per enable: it finds colliders on the Enemy layer within radius of its
 * position and deals fireDamage to each.
 */
using UnityEngine;

public class HitFire : MonoBehaviour
{
	public int fireDamage = 10;
	public float radius = 2.5f;

	void OnEnable()
	{
		Vector2 pos;
		pos = new Vector2(transform.position.x, transform.position.y);

		int mask = LayerMask.GetMask("Enemy");
		Collider2D[] hit = Physics2D.OverlapCircleAll(pos, radius, mask);
		foreach (Collider2D col in hit)
		{
			// Components are tried in the order Enemy, Chopper, UserCarController, and only the
			// first one found takes damage.
			var enemy = col.gameObject.GetComponent<Enemy>();
			if (enemy != null)
			{
				enemy.ReceiveDamage(fireDamage, false);
			}
			else
			{
				var chopper = col.gameObject.GetComponent<Chopper>();
				if(chopper != null)
				{
					chopper.ReceiveDamage(fireDamage, false);
				}
				else
				{
					UserCarController userCar = col.gameObject.GetComponent<UserCarController>();
					if (userCar != null)
					{
						userCar.ReceiveDamage(this.fireDamage);
					}
				}
			}
		}
	}
}
