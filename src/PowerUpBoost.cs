/*
 * Moves upward at 20 units per second and kills any Enemy whose collider enters its trigger, if
 * that collider is on layer index 9 or on a layer in one of the three masks.
 */
using UnityEngine;

public class PowerUpBoost : MonoBehaviour
{
	public Transform		m_Transform;
	public LayerMask	layerRocket;
	public LayerMask	layerRoadObstacle;
	public LayerMask	LayerChopper;
	private float		m_Speed = 20f;

	private void OnTriggerEnter2D(Collider2D collider)
	{
		bool flag = collider.gameObject.layer == 9;
		// A layer's mask bit is 1 shifted left by its index.
		bool flag2 = ((1 << collider.gameObject.layer) & layerRocket) != 0;
		bool flag3 = ((1 << collider.gameObject.layer) & layerRoadObstacle) != 0;
		bool flag4 = ((1 << collider.gameObject.layer) & LayerChopper) != 0;
		if (flag || flag2 || flag3 || flag4)
		{
			Enemy component = collider.gameObject.GetComponent<Enemy>();
			if ((bool)component)
			{
				component.Die(false);
			}
		}
	}

	private void Update()
	{
		m_Transform.position += new Vector3(0f, Time.deltaTime * m_Speed);
	}
}
