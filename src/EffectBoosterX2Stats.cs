/*
 * Switches on the current car's hidden parts one by one under the booster's time scale, then sets
 * the time scale back to 1 and puts the player into full stats. Which parts were already active is
 * recorded on enable. Disabling therefore turns off only the parts this booster added and returns
 * the player to starting stats.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class EffectBoosterX2Stats : EffectBooster 
{
    /// <summary>
    /// Per-car list of parts; the carObjects array is indexed by CarModel.s_CurrentCarModel.
    /// </summary>
    [System.Serializable]
    public class CarObjects
    {
        public string nameCar;
        public GameObject[] objs;
    }

    public CarObjects[] carObjects;

    int m_CurrentCar;
    bool[] m_IndexesActived;
    void OnEnable()
    {
        m_CurrentCar = CarModel.s_CurrentCarModel;
        // Null entries are marked active so that TurnOffItems never touches them.
        m_IndexesActived = new bool[carObjects[m_CurrentCar].objs.Length];
        for (int i = 0; i < m_IndexesActived.Length; i++)
            m_IndexesActived[i] = carObjects[m_CurrentCar].objs[i] == null || carObjects[m_CurrentCar].objs[i].activeInHierarchy;
        StartCoroutine(ArrangeItems());
    }

    IEnumerator ArrangeItems()
    {
        SetTimeScale(m_DeltaTime);
        for (int i = 0; i < carObjects[m_CurrentCar].objs.Length; i++)
        {
            if (carObjects[m_CurrentCar].objs[i] == null || carObjects[m_CurrentCar].objs[i].activeInHierarchy)
            {
                m_IndexesActived[i] = true;
            }
            else
            {
                carObjects[m_CurrentCar].objs[i].SetActive(true);
                // Parts that are already active cost no wait; the pause comes only after a part is
                // newly shown.
                yield return new WaitForSeconds(0.1f * m_DeltaTime);
            }
        }
        SetTimeScale(1f);
        PlayerController.Instance.SetStateFullStats();
    }

    void TurnOffItems()
    {
        Debug.Log("VO Nao " + m_TimeUseBooster);
        for (int a = 0; a < carObjects[m_CurrentCar].objs.Length; a++)
        {
            if (!m_IndexesActived[a] && carObjects[m_CurrentCar].objs[a] != null)
            {
                carObjects[m_CurrentCar].objs[a].SetActive(false);
            }
        }
        PlayerController.Instance.SetStateBeginStats();
    }

    void OnDisable()
    {
        // A pop-in cut short leaves the game at the booster's time scale.
        if (Time.timeScale == m_DeltaTime)
            SetTimeScale(1f);
        TurnOffItems();
    }
}
