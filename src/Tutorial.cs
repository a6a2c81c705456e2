/*
 * The skip button plays a click and fires the Animator's "Skip" trigger.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
		public Animator Anim;

		public void ButtonSkip()
		{
				SoundManager.Instance.PlayOnShoot(SoundType.Click);
				Anim.SetTrigger("Skip");
		}
}
