/*
 * Game-over lights: each enable restarts the random effects. Every light animator starts off and
 * turns on after a random real-time delay between lightStartMin and lightStartMax. Each electric
 * effect is hidden and comes back after 1 to electricStartMax seconds, and each random object is
 * shown on a coin flip.
 */
using System.Collections;
using UnityEngine;

public class UIGameoverLight : MonoBehaviour
{
	public GameObject[] electricEffect;
	public float electricStartMax = 2f;
	public float lightStartMin = 0f;
	public float lightStartMax = 1f;
	public Animator[] lightAnimList;
	public GameObject[] randomObject;
	static string LIGHTANIM = "isLighting";

	void OnEnable()
	{
		// Drops delays left from a previous showing so they can't fire early.
		StopAllCoroutines();
		for (int i = 0; i < lightAnimList.Length; i++)
		{
			float startT = Random.Range(lightStartMin, lightStartMax);
			lightAnimList[i].SetBool(LIGHTANIM, false);
			StartCoroutine(TurnOnLight(i, startT));
		}

		for (int i = 0; i < electricEffect.Length; i++)
		{
			float startT = Random.Range(1f, electricStartMax);
			StartCoroutine(TurnOnElectric(i, startT));
		}

		for (int i = 0; i < randomObject.Length; i++)
		{
			int rd = Random.Range(0, 2);
			randomObject[i].SetActive(rd == 0);
		}
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	IEnumerator TurnOnElectric(int i = 0, float starttime = 0)
	{
		electricEffect[i].SetActive(false);
		float start = Time.realtimeSinceStartup;

		// Real-time polling keeps the delay running while Time.timeScale is 0.
		while (Time.realtimeSinceStartup < start + starttime)
		{
			yield return null;
		}
		electricEffect[i].SetActive(true);

	}

	IEnumerator TurnOnLight(int i = 0, float starttime = 0)
	{
		float start = Time.realtimeSinceStartup;

		while (Time.realtimeSinceStartup < start + starttime)
		{
			yield return null;
		}
		lightAnimList[i].SetBool(LIGHTANIM, true);
	}
}
