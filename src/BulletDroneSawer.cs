/*
 * Saw drone weapon that, on any trigger contact, restarts one particle effect picked at random.
 */
using UnityEngine;

public class BulletDroneSawer : BulletDrone {

    public ParticleSystem[] effect;

	void OnEnable()
	{
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		Effect();
	}

	public void Effect()
	{
		var id =  Random.Range(0, effect.Length);

		effect[id].Stop();
		effect[id].Play();
	}

}
