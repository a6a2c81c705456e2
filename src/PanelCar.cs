/*
 * Car gallery panel. On each enable, Init builds the list once by cloning the template entry for
 * every car colour in BattleManager's resources, and CountCar then tints each entry as unlocked or
 * locked and writes an "unlocked/total" counter. The total is the number of colours found at build
 * time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelCar : UIPanelCommon
{
    public List<CarCollectContent> listCar;
    public Color32[] colorList;
    public Text textCounter;
    public CarModelGroup carModelGroup;
    int m_UnlockedAmount;
    int m_CurrentAmount;
    CarCollectContent m_CarSample;
    bool m_Loaded = false;
    // Use this for initialization
    void Start()
    {
    }

    void CountCar()
    {
        m_UnlockedAmount = 0;
        // Starts at 1 to skip the template entry. An entry counts as unlocked only when its colour
        // is unlocked and the car model that uses that colour has unlock == 1.
        for (int i = 1; i < listCar.Count; i++)
        {
            CarColorEnum carColor = listCar[i].id;
            int id = carModelGroup.DetectCarModelByColor(carColor);
            if (CarModel.s_CarColorUnlock[(int)carColor] && CarModel.carUpgradeInfoJson.upgradeInfo[id].unlock == 1)
            {
                listCar[i].carOnUI.SetColor(colorList[1]);
                m_UnlockedAmount++;
            }
            else
            {
                listCar[i].carOnUI.SetColor(colorList[0]);
            }
        }

        // D2 pads both numbers to two digits: 3 unlocked out of 12 gives "03/12".
        string _status = string.Format("{0:D2}/{1:D2}", m_UnlockedAmount, m_CurrentAmount);
        textCounter.text = _status;
    }

    private void OnEnable()
    {
        Init();
        CountCar();
        GoogleAnalyticsControl.instance.LogScreen(ScreenLog.CarGallery);
    }

    void Init()
    {
        if (m_Loaded) return;
        m_Loaded = true;
        // The first list entry is the template that clones are made from; it stays in the list
        // but is not counted, as the total excludes it.
        m_CarSample = listCar[0];
        StructCar[] lstColors = BattleManager.Instance.resources.m_SpriteCars;
        for (int i = 0; i < lstColors.Length; i++)
        {
            CarColorEnum carColor = lstColors[i].type;
            // Each clone is made under the template's parent, so it shows up beside the template
            // in the same layout.
            CarCollectContent car = Instantiate(m_CarSample, m_CarSample.transform.parent);
            car.textName.text = lstColors[i].colorInfo.name;
            car.textName.color = BattleManager.Instance.resources.GetSampleColorByType(carColor);
            car.id = carColor;
            car.carOnUI.ShowCar(carColor);
            listCar.Add(car);
            if (CarModel.s_CarColorUnlock[(int)carColor])
            {
                m_UnlockedAmount++;
            }
            car.gameObject.SetActive(true);
        }
        m_CurrentAmount = lstColors.Length;
    }
}
