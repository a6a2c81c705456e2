/*
 * Shows a level as a row of dots: all get spriteList[0], then the first level dots get
 * spriteList[1].
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeBar : MonoBehaviour
{
		public Sprite[] spriteList;
		public Image[] dot;

		public void Init(int level)
		{
				for (int i = 0; i < dot.Length; i++)
						dot[i].sprite = spriteList[0];
				// level must not exceed dot.Length; level 3 with 5 dots fills dots 0 to 2.
				for (int i = 0; i < level; i++)
						dot[i].sprite = spriteList[1];
		}
}
