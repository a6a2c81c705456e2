/*
 * Shows seasonal environment particles from one instance that lives across scenes. Awake keeps the
 * first instance and destroys later duplicates. Init waits for PlayFab title data, then picks the
 * Xmas entry, else Halloween, else none, and schedules EmitParticle every 180 seconds. Each call
 * turns the current particle object off and a random other one on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Init indexes particleList with 0 for Xmas and 1 for Halloween, matching the EventSeason values,
/// so entries must follow that order.
/// </summary>
[System.Serializable]
public class EnvironmentParticle
{
    public EventSeason eventType;
    public ParticleSystem[] particles;
}

public class EnvironmentEvent : MonoBehaviour
{
    public static EnvironmentEvent s_Instance;
    public static EnvironmentParticle s_CurrentParticle;
    public EnvironmentParticle[] particleList;
    private int m_CurrentEvent = 0;
    private int m_CurrentParticleID = 0;
    private void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != s_Instance)
        {
            Destroy(gameObject);
        }
    }
    void Start()
    {
        StartCoroutine(Init());
    }
    public void EmitParticle()
    {
        // -1 means no event, and s_CurrentParticle is null then, so returning here avoids
        // dereferencing it.
        if (m_CurrentEvent == -1)
        {
            return;
        }
        int r = Random.Range(0, s_CurrentParticle.particles.Length);
        // If the pick repeats the current particle, a neighbour is used instead. With 3 particles
        // and r=2, 3 is out of range, so it takes max(1,0)=1. With a single particle the neighbour
        // is max(-1,0)=0, the same object.
        if (r == m_CurrentParticleID)
        {
            m_CurrentParticleID = (r + 1) < s_CurrentParticle.particles.Length ? (r + 1) : Mathf.Max(r - 1, 0);
            // Here r is the current particle, so this turns it off.
            s_CurrentParticle.particles[r].gameObject.SetActive(false);
            s_CurrentParticle.particles[m_CurrentParticleID].gameObject.SetActive(true);
        }
        else
        {
            s_CurrentParticle.particles[m_CurrentParticleID].gameObject.SetActive(false);
            m_CurrentParticleID = r;
            s_CurrentParticle.particles[r].gameObject.SetActive(true);
        }
    }

    IEnumerator Init()
    {
        // The event flags below are read only after the title data has loaded.
        yield return new WaitUntil(() => PlayFabsControl.s_Instance.isLoadTitleDataDone);
        if (PlayFabsControl.s_Instance.eventXmas == 1)
        {
            m_CurrentEvent = 0;
        }
        else if (PlayFabsControl.s_Instance.eventHalloween == 1)
        {
            m_CurrentEvent = 1;
        }
        else
        {
            m_CurrentEvent = -1;
        }
        if (m_CurrentEvent == -1)
        {
            s_CurrentParticle = null;
        }
        else
        {
            s_CurrentParticle = particleList[m_CurrentEvent];
        }
        // With zero delay the first particle switches immediately. This is also scheduled when
        // there is no event, and each call then returns early.
        InvokeRepeating("EmitParticle", 0, 180f);
    }
}

public enum EventSeason
{
    Xmas = 0,
    Halloween = 1,
}
