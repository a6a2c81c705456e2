/*
 * Plays a boss-warning cinematic. InitBg initializes the background and starts the per-frame
 * bg.Process calls in Update. SetCurrentBoss and SetBossName pick the boss object and its label,
 * and InitBoss activates that boss. TriggerHide fires the Animator's Hide trigger, and Hide
 * deactivates the object.
 */
using UnityEngine;
using ObserverFramework;

public class CinematicBossWarning : MonoBehaviour
{
    public const string HIDE_TRIGGER = "Hide";

    public GameObject[] objBosses;
    public QuadBackground bg;
    public TextMesh txtBossName;

    private bool m_Process = false;
    private int m_CurrentBoss = 0;

    public void InitBg()
    {
        bg.Init();
        m_Process = true;
    }

    void Update()
    {
        if(m_Process)
        {
            bg.Process();
        }
    }

    public void InitBoss()
    {
        // m_CurrentBoss starts at 0, so if SetCurrentBoss is not called first, the first boss is
        // shown; an index outside objBosses throws.
        objBosses[m_CurrentBoss].SetActive(true);
        // The sprite interface is optional, so only bosses that have it in their children get
        // SetSprite.
        if(objBosses[m_CurrentBoss].GetComponentInChildren<ISetWorldBossSprite>() != null)
        {
            objBosses[m_CurrentBoss].GetComponentInChildren<ISetWorldBossSprite>().SetSprite();
        }
    }
        
    public void SetCurrentBoss(int _currentBoss)
    {
        m_CurrentBoss = _currentBoss;
    }

    public void SetBossName(string name)
    {
        txtBossName.text = name;
    }

    public void TriggerHide()
    {
        gameObject.GetComponent<Animator>().SetTrigger(HIDE_TRIGGER);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

}
