/*
 * Panel whose Close fires the Animator's "Close" trigger, while Hide deactivates it at once.
 */
using UnityEngine;

public class UIPanel : MonoBehaviour
{
		Animator m_Anim;
		private void Awake()
		{
				m_Anim = GetComponent<Animator>();
		}

		public void Hide()
		{
				gameObject.SetActive(false);
		}

		public void Close()
		{
				m_Anim.SetTrigger("Close");
		}
}
