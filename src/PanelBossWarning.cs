/*
 * Boss warning panel: shows one image from the regular or world-boss set and hides the rest.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelBossWarning : MonoBehaviour {

    public GameObject[] BossImage;
    [Header("World Boss")]
    public GameObject[] worldBossImage;
    
	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void Init(int bosstype = 0, bool _worldBoss = false)
	{
		if (_worldBoss)
        {
			foreach (GameObject obj in worldBossImage)
				obj.SetActive(false);

			// bosstype must be a valid index into the chosen array.
			worldBossImage[bosstype].SetActive(true);
		}
        else
        {
			foreach (GameObject obj in BossImage)
				obj.SetActive(false);

			BossImage[bosstype].SetActive(true);
		}	
	}
}
