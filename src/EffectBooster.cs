/*
 * Sets a sibling TimeToLive's lifetime to this booster's timeUseBooster from DataManager. The
 * value is looked up by casting boosterType to an index into boostersInfo. The class also exposes
 * a setter for the global Time.timeScale.
 */
using UnityEngine;

public class EffectBooster : MonoBehaviour
{
    public BoosterType boosterType;
    private TimeToLive m_TimeToLive;

    protected float m_TimeUseBooster;
    protected float m_DeltaTime = 0.1f;

    protected virtual void Awake()
    {
        Init();
    }

    /// <summary>
    /// Init also runs here, so the lifetime is read and assigned a second time.
    /// </summary>
    private void Start()
    {
        Init();
    }

    private void Init()
    {
        m_TimeToLive = GetComponent<TimeToLive>();
        if (m_TimeToLive != null)
        {
            m_TimeUseBooster = DataManager.s_Instance.boostersInfo[(int)boosterType].timeUseBooster;
            m_TimeToLive.timeToLive = m_TimeUseBooster;
        }
    }

    public void SetTimeScale(float value)
    {
        // Changes the time scale for the whole game, not only this object.
        Time.timeScale = value;
    }
}
