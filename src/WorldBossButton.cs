/*
 * Activates the button, sets its boss icon sprite and resizes the image to that sprite's native
 * size.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldBossButton : MonoBehaviour
{
	public Image bossIcon;

	public void SetIconBoss(Sprite _bossIcon)
	{
		this.gameObject.SetActive(true);
		bossIcon.sprite = _bossIcon;
		bossIcon.SetNativeSize();
	}
}
