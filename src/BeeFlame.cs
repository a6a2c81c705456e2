using UnityEngine;

public class BeeFlame : MonoBehaviour 
{
	// Delay burn
	private const float DELAY_BURN = 0.1f;
	// Damage
	private int m_Damage;
	public int Damage
	{
		get
		{
			return m_Damage;
		}

		set
		{
			m_Damage = value;
		}
	}
	// Delay burn count
	private float m_DelayBurnCount;
	// Bee flame collider 2d
	private void OnTriggerStay2D (Collider2D collision)
	{
		// Burn every delay burn
		m_DelayBurnCount += Time.deltaTime;
		// Damage lands at most once per 0.1 s of contact; at 60 fps that is roughly every sixth
		// frame, and time past 0.1 s is dropped.
		if (m_DelayBurnCount >= DELAY_BURN)
		{
			m_DelayBurnCount = 0;
			PlayerController player = collision.GetComponent<PlayerController> ();
			// The collider is player
			if (player)
			{
				player.GetDamage (Damage);
			}
		}
	}

	// Collider leaves the flame
	private void OnTriggerExit2D (Collider2D collision)
	{
		// Reset delay count if the collider is player
		if (collision.CompareTag ("Player")){
			m_DelayBurnCount = 0;
		}
	}
}
