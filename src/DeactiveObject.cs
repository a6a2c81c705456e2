/*
 * Provides parameterless actions that hide this object or a list of objects, show ObjActive, play
 * the high-score sound, and run ObjActive's particle system on unscaled time. After
 * PlayParticleUnscaleTime runs, Update advances that system by real frame time, so it keeps moving
 * when Time.timeScale is 0.
 */
using UnityEngine;

public class DeactiveObject : MonoBehaviour {

	public GameObject ObjActive;
	public GameObject[] ListObjs;
	public bool IsInGame;

	bool PlayParticle;

	void Deactive()
	{
		gameObject.SetActive (false);
	}

	void DeactiveListGameObject(){
		for (int i = 0; i < ListObjs.Length; i++) {
			ListObjs [i].SetActive (false);
		}
	}

	void SoundHightScore()
	{
		SoundManager.Instance.PlayOnShoot (SoundType.StarHightScore);
	}

	void ActiveObject()
	{
		ObjActive.SetActive (true);
	}

	void PlayParticleUnscaleTime()
	{
		PlayParticle = true;
		ObjActive.GetComponent<ParticleSystem> ().Play ();
		// The first step restarts the system; Update then continues it without restarting.
		ObjActive.GetComponent<ParticleSystem> ().Simulate (Time.unscaledDeltaTime, true, true);
	}

	void Update(){
		if (!PlayParticle)
			return;
		ObjActive.GetComponent<ParticleSystem> ().Simulate (Time.unscaledDeltaTime, true, false);
	}
}
