/*
 * Controls the main menu car show. Once asset bundles report loadDone, it activates and
 * initialises the car group. The play methods set the animator's state to false and configure
 * BattleManager for a normal or world-boss run. The remaining parameterless methods play sounds,
 * shake the camera or, in EventEndHideCar, load the in-game scene.
 */
using System.Collections;
using UnityEngine;

public class CarShowMainMenu : MonoBehaviour
{
	public Animator myAnim;
	public GameObject wall;
	public CarModelGroup carModelGroup;

	private void Start() {
		StartCoroutine(InitCar());
	}

	public void PlayGame() {
		myAnim.SetBool("state", false);
		BattleManager.Instance.WorldBoss = false;
		BattleManager.Instance.CountDamageWorldBoss = 0;
	}

	public IEnumerator PlayWorldBoss() {
		// Boss data is fetched completely before the animation state changes and world-boss mode
		// is set.
		yield return StartCoroutine(WorldBossController.s_Instance.GetBossData());
		myAnim.SetBool("state", false);
		BattleManager.Instance.WorldBoss = true;
		BattleManager.Instance.CountDamageWorldBoss = 0;
		Debug.LogError((CarType)CarModel.s_CurrentCarModel);
	}

	public void EventEndShowCar() {
	}
	public void EventShowNotice() {
	}
	public void EventEndHideCar() {
		NotifyInfo.Instance.LoadScene(SceneName.InGame);
	}
	public void EventEndShowDrone() {
	}
	private void EngineStart() {
		SoundManager.Instance.PlayOnShoot(SoundType.SpeedUp);
	}
	private void WallBreak() {
		SoundManager.Instance.PlayOnShoot(SoundType.WallBreak);
		ShakeCamera.Instance.Shake();
		wall.SetActive(true);
	}

	IEnumerator InitCar() {
		yield return new WaitUntil(() => AssetBundleManager.Instance.loadDone);
		carModelGroup.gameObject.SetActive(true);
		carModelGroup.Init(true, true, true, false, true, false);
	}
}
