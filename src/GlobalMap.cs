/*
 * Road-selection map screen. On start it reads the current road from BattleManager and shows or
 * hides the seasonal event objects from PlayFab title flags. Half a second later it scrolls the
 * ScrollSnap to the page holding that road and places the location marker on the road's object.
 * SelectRoad moves the marker, stores the road in BattleManager and Profile, and turns random-road
 * mode off. SwitchRandomRoad saves that mode and hides the marker while it is on, and ButtonPlay
 * spends one key before loading the game scene.
 */
using ObserverFramework;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class GlobalMap : MonoBehaviour
{
    public GameObject locationPoint;
    public GameObject[] mapList;
    public GameObject[] roadList;
    /// <summary>
    /// Page to open on entry, set by MainMenu.ShowRoadShop before this scene loads; static, so it
    /// survives the scene change. Values above zero go through SwitchMap, while the default -1 or 0
    /// only shows the road's own page.
    /// </summary>
    public static int s_CurrentMap = -1;
    /// <summary>
    /// Index into roadList, also cast to and from RoadEnum; roads 0 to 6 sit on map page 0 and
    /// higher roads on page 1.
    /// </summary>
    private int m_CurrentRoad;
    public ScrollSnap m_ScrollMap;
    public GameObject eventHalloween;
    public GameObject eventHalloweenLock;
    public GameObject eventXmas;
    public GridLayoutGroup layoutMap;
    public Toggle randomRoad;

    public static GlobalMap s_Instance;
    /// <summary>
    /// Awake runs before Start, so m_ScrollMap is already set when Init schedules page changes.
    /// </summary>
    private void Awake()
    {
        s_Instance = this;
        m_ScrollMap = GetComponent<ScrollSnap>();
    }

    void Start()
    {
        Init();
    }

    void Init()
    {
        m_CurrentRoad = (int)BattleManager.Instance.CurrentRoadColor;

        if (PlayFabsControl.s_Instance)
        {
            eventHalloween.SetActive(PlayFabsControl.s_Instance.eventHalloween == 1);
            eventHalloweenLock.SetActive(PlayFabsControl.s_Instance.eventHalloween == 0);
            eventXmas.SetActive(PlayFabsControl.s_Instance.eventXmas == 1);
        }
        else
        {
            eventHalloween.SetActive(false);
            eventHalloweenLock.SetActive(true);
        }
        
        // The move is delayed 0.5 s through Invoke by method name, so these strings must keep
        // matching the method names SwitchMap and MoveLocation.
        if (s_CurrentMap > 0)
            Invoke("SwitchMap", 0.5f);
        else
            Invoke("MoveLocation", 0.5f);
        
        randomRoad.isOn = Profile.Instance.RandomRoad;
    }

    /// <summary>
    /// Toggle callback: stores the flag in Profile, saves it as 1 or 0 under "RoadRandom", and
    /// hides the marker while random mode is on.
    /// </summary>
    public void SwitchRandomRoad(bool value)
    {
        Profile.Instance.RandomRoad = value;
        if (value)
        {
            Profile.Instance.Save("RoadRandom", 1);
        }
        else
        {
            Profile.Instance.Save("RoadRandom", 0);
        }

        locationPoint.SetActive(!Profile.Instance.RandomRoad);
    }

    /// <summary>
    /// MoveLocation first jumps to the road's page and places the marker; the second ChangePage
    /// then moves the view to s_CurrentMap while the marker stays on its road.
    /// </summary>
    void SwitchMap()
    {
        MoveLocation();
        m_ScrollMap.ChangePage(s_CurrentMap);
    }

    void MoveLocation()
    {
        // Example: road 8 gives page 1, road 6 gives page 0.
        int map;
        if (m_CurrentRoad <= 6)
        {
            map = 0;
        }
        else
        {
            map = 1;
        }
        m_ScrollMap.ChangePage(map);
        // Reparenting before positioning makes the marker scroll with that page; the world
        // position puts it exactly on the road's object.
        locationPoint.transform.SetParent(mapList[map].transform);
        locationPoint.transform.position = roadList[m_CurrentRoad].transform.position;
        if (!locationPoint.activeInHierarchy && !Profile.Instance.RandomRoad)
        {
            locationPoint.SetActive(true);
        }
    }

    public void ClosePanel()
    {
        PlaySoundClick();
        NotifyInfo.Instance.LoadScene(SceneName.MainMenu, null);
    }

    public void PlaySoundClick()
    {
		SoundManager.Instance.PlayOnShoot(SoundType.Click);
    }

    /// <summary>
    /// Tapping the road already selected while random mode is off just returns to the main menu.
    /// Any other tap selects the road, saves it under "CurrentRoad" and clears random mode in the
    /// toggle, in Profile and in saved data.
    /// </summary>
    public void SelectRoad(int type)
    {
        if (m_CurrentRoad == type && randomRoad.isOn == false) { ClosePanel(); return; }
        PlaySoundClick();
        m_CurrentRoad = type;
        MoveLocation();
        BattleManager.Instance.CurrentRoadColor = (RoadEnum)m_CurrentRoad;
        Profile.Instance.Save("CurrentRoad", (int)BattleManager.Instance.CurrentRoadColor);

        randomRoad.isOn = false;
        Profile.Instance.RandomRoad = false;
        Profile.Instance.Save("RoadRandom", 0);
    }

    public void OpenFanPage()
    {
        UITopPlayerInfo.s_Instance.OpenFanPage();
    }

    public void OpenSteamPage()
    {
        Application.OpenURL("https://store.steampowered.com/account/redeemwalletcode");
    }

    /// <summary>
    /// Needs at least one key. It spends the key on both playerInfo and the key timer runtime
    /// before loading the game scene; with no key it posts the not-enough-gasoline event with true.
    /// </summary>
    public void ButtonPlay()
    {
        if (BattleManager.Instance.playerInfo.key > 0)
        {
            UITopPlayerInfo.s_Instance.animationGasoline.SetActive(true);
            SoundManager.Instance.PlayOnShoot(SoundType.Click);
            BattleManager.Instance.playerInfo.SubKey(1);
            KeyLifeRuntime.instance.ActionSubtractKey();
            NotifyInfo.Instance.LoadScene(SceneName.InGame, null);
        }
        else
        {
            this.PostEvent(EventID.ActiveNotEnoughGasoline, true);
        }
    }
}
