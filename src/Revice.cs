/*
 * Hides itself, resumes time and the battle, and revives the player; it can also play an explosion
 * sound.
 */
using UnityEngine;

public class Revice : MonoBehaviour
{
	public void Revival()
	{
		base.gameObject.SetActive(false);
		Time.timeScale = 1f;
		BattleManager.Instance.IsPause = false;
		PlayerController.Instance.Save_Me();
	}

	private void PlaySoundExplosion()
	{
		SoundManager.Instance.PlayOnShoot(SoundType.Explosion);
	}
}
