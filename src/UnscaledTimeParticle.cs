/*
 * Advances the attached particle system by real elapsed time each frame, so it keeps animating
 * while Time.timeScale is slowed or zero.
 */
using UnityEngine;

public class UnscaledTimeParticle : MonoBehaviour
{
	private float lastTime;
	
	private ParticleSystem ps;
	
	private void Awake()
	{
		ps = GetComponent<ParticleSystem>();
	}
	
	private void OnEnable()
	{
		// Resetting here stops the first frame after re-enabling from replaying all the time spent
		// disabled.
		lastTime = Time.realtimeSinceStartup;
	}
	
	void Update()
	{
		float time = Time.realtimeSinceStartup - lastTime;
		
		ps.Simulate(time, true, false);

		lastTime = Time.realtimeSinceStartup;
	}
}
