using UnityEngine;

/// <summary>
/// Advances particles by real time while the game is slowed, so effects keep their normal speed
/// during time-scaled booster animations.
/// </summary>
public class UnTimeScaleParticles : MonoBehaviour
{
    private ParticleSystem m_MyParticle;

    void Awake()
    {
        m_MyParticle = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (Time.timeScale < 1f)
        {
            // At time scale 0 this is the only thing moving them.
            m_MyParticle.Simulate(Time.unscaledDeltaTime, true, false);
        }
        else if (m_MyParticle.isPaused)
        {
            // Simulate leaves the system paused; it plays on once time runs normally.
            m_MyParticle.Play();
        }
    }
}
