/*
 * On enable, tilts the tree child by a random angle of up to 15 degrees either way. It then
 * scrolls down at the global battle speed and disables itself after 2.5 seconds.
 */
using UnityEngine;

public class Tree : MonoBehaviour
{
	public GameObject		tree;
	private float			m_AppearTime = 2.5f;
	
	private void OnEnable()
	{
		float z = Random.Range(-15f, 15f);
		tree.transform.localEulerAngles = new Vector3(0f, 0f, z);
		m_AppearTime = 2.5f;
	}

	private void Update()
	{
		m_AppearTime -= Time.deltaTime;
		if (m_AppearTime < 0f)
		{
			base.gameObject.SetActive(false);
		}
		base.transform.Translate(Vector3.down * BattleManager.s_GlobalSpeed * BattleManager.s_GlobalSpeedRatio * Time.deltaTime);
	}
}
