/*
 * On each enable, fills booster slots from the saved choice string. Each character is a digit that
 * indexes DataManager's booster list, and a slot is shown for every chosen booster whose stock is
 * above zero. X2Drones is skipped when the player has no drone on either side.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using ObserverFramework;
using System.Text;

public class PanelUseBooster : MonoBehaviour 
{

    public BoosterUse[] boostersUse;

    int m_Index = 0;
    int m_SumBoosterShow = 3;

    void OnEnable()
    {
        Init();
    }

    void Init()
    {
        m_Index = 0;
        // Only the first three slots are hidden here; visible slots are then filled in order from
        // index 0.
        for (int i = 0; i < m_SumBoosterShow; i++)
        {
            boostersUse[i].gameObject.SetActive(false);
        }
        string saveBoosters = ObscuredPrefs.GetString(GameConfig.SAVE_BOOSTERS_CHOSEN);
        for (int i = 0; i < saveBoosters.Length; i++)
        {
            char idTemp = saveBoosters[i];
            int idStore = int.Parse(idTemp.ToString());
            BoosterType boosterType = DataManager.s_Instance.boostersInfo[idStore].boosterType;
            ObscuredInt number = DataManager.s_Instance.GetAmountBoosterChosen(boosterType);
            if (boosterType == BoosterType.X2Drones &&
                !PlayerController.Instance.CheckHasDrone(DroneSide.Right) &&
                !PlayerController.Instance.CheckHasDrone(DroneSide.Left))
            {
                continue;
            }
            if ((int)number > 0)
            {
                boostersUse[m_Index].gameObject.SetActive(true);
                boostersUse[m_Index].InitListBoosters(boosterType);
                m_Index++;
            }
        }
    }
}
