/*
 * Brings in the player's drones as a booster effect. For each side that CheckHasDrone confirms, a
 * smoke effect and a marker show for one second, then the drone moves to the marker and is
 * enabled. Once any drone is in, Update calls Process on both drones every frame. Each side is
 * flown down and disabled before the booster ends, and disabling this object switches both drones
 * off.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class EffectBoosterX2Drones : EffectBooster 
{
    public DroneController[] drone_X;
    public GameObject[] effectsSmoke;
    public GameObject[] posDrone;

    bool m_IsActived;
    bool m_Blink;

    void OnEnable()
    {
        m_IsActived = false;
        StartCoroutine(InvokeDrone(DroneSide.Left));
        StartCoroutine(InvokeDrone(DroneSide.Right));
        // The hide starts 1.5 s before the booster time runs out and its tween lasts 1 s, so with
        // 10 s the drones leave at 8.5 s and are gone at 9.5 s.
        Invoke("HideDroneL", m_TimeUseBooster - 1.5f);
        Invoke("HideDroneR", m_TimeUseBooster - 1.5f);
    }

    void Update()
    {
        if (m_IsActived)
        {
            drone_X[0].Process();
            drone_X[1].Process();
        }
    }

    IEnumerator InvokeDrone(DroneSide nav)
    {
        if (PlayerController.Instance.CheckHasDrone(nav))
        {
            effectsSmoke[(int)nav].SetActive(true);
            posDrone[(int)nav].SetActive(true);
            yield return new WaitForSeconds(1f);
            effectsSmoke[(int)nav].SetActive(false);
            drone_X[(int)nav].transform.position = posDrone[(int)nav].transform.position;
            drone_X[(int)nav].gameObject.SetActive(true);
            m_IsActived = true;
            yield return new WaitForSeconds(1f);
            posDrone[(int)nav].SetActive(false);
        }
    }

    void HideDroneL()
    {
        if (PlayerController.Instance.CheckHasDrone(DroneSide.Left))
        {
            drone_X[0].transform.DOLocalMoveY(-2f, 1f).OnComplete(() =>
            {
                drone_X[0].gameObject.SetActive(false);
            });
        }
    }

    void HideDroneR()
    {
        if (PlayerController.Instance.CheckHasDrone(DroneSide.Right))
        {
            drone_X[1].transform.DOLocalMoveY(-2f, 1f).OnComplete(() =>
            {
                drone_X[1].gameObject.SetActive(false);
            });
        }
    }

    void OnDisable()
    {
        drone_X[1].gameObject.SetActive(false);
        drone_X[0].gameObject.SetActive(false);
    }
}
