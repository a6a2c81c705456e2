/*
 * Manages the upgrade screen's booster cards and the fixed row of chosen slots. Selecting a type
 * moves units from its owned count into its chosen count, up to three. Unselecting or replacing a
 * type moves all of its chosen units back. Occupied slots are saved to ObscuredPrefs as a digit
 * string and restored on every enable. Listeners are registered in Awake, Init runs on each
 * OnEnable, and the unselect buttons are wired once in Start.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using ObserverFramework;
using UniRx;
using UnityEngine;

/// <summary>
/// Hiển thị Booster trong Game Upgrade
/// </summary>
public class BoosterContainer : MonoBehaviour
{
    public Booster[] boosters;
    public BoosterShow[] boostersShow;
    public PanelBuyBooster panelBuyBooster;

    private int m_NumberBoosters;
    private int m_NumberBoostersShow;
    /// <summary>
    /// One entry per show slot; BoosterType.Limit marks an empty slot. Init rebuilds it with every
    /// entry set to Limit.
    /// </summary>
    [SerializeField] private BoosterType[] m_BoostersChosen;
    /// <summary>
    /// Cap on the units of one type that a chosen slot can hold; anything above it stays in the
    /// owned count.
    /// </summary>
    private const int m_MaxAmountBoosterChosen = 3;

    /// <summary>
    /// Slot to overwrite when every slot is full; SetLastIndexLinit moves it round-robin.
    /// </summary>
    private int m_NextIndexLimit = 0;

    private void Awake()
    {
        // Registered in Awake so it is already listening when Init posts ShowAmountCurrentBooster
        // from OnEnable, and when cards post during their Start.
        this.RegisterListener(EventID.ShowAmountCurrentBooster,
            (sender, param) => ShowAmountCurrentBooster());
        this.RegisterListener(EventID.ActiveBoostersShow,
            (sender, param) => ActiveBoostersShow((BoosterType)param));

        panelBuyBooster.Init();
    }

    private void OnEnable()
    {
        Init();
    }

    public void Init()
    {
        m_NextIndexLimit = 0;

        m_NumberBoosters = boosters.Length;
        m_NumberBoostersShow = boostersShow.Length;
        // Polls each frame until PlayerController exists. It then hides the X2Drones card if the
        // player has no drone on either side.
        MainThreadDispatcher.StartUpdateMicroCoroutine(WaitForActiveBoosterX2Drone());

        // Recreated on each enable, so old selections are cleared before ChooseBeginBoosters
        // restores the saved ones.
        m_BoostersChosen = new BoosterType[m_NumberBoostersShow];
        for (int i = 0; i < m_NumberBoostersShow; i++)
        {
            m_BoostersChosen[i] = BoosterType.Limit;
            boostersShow[i].Init();
        }

        ChooseBeginBoosters();
        // Handled by this container's own listener, which refreshes every count and select button.
        this.PostEvent(EventID.ShowAmountCurrentBooster);
    }

    IEnumerator WaitForActiveBoosterX2Drone()
    {
        var playerController = PlayerController.Instance;

        while (playerController == null)
        {
            yield return null;
            playerController = PlayerController.Instance;
        }

        if (!PlayerController.Instance.CheckHasDrone(DroneSide.Left) &&
            !PlayerController.Instance.CheckHasDrone(DroneSide.Right))
        {
            for (int i = m_NumberBoosters - 1; i >= 0; i--)
            {
                if (boosters[i].boosterType == BoosterType.X2Drones)
                {
                    boosters[i].btnSelect.gameObject.SetActive(false);
                    boosters[i].gameObject.SetActive(false);
                }
            }
        }
    }

    private void Start()
    {
        AddListenerForBtnsUnselect();
    }

    private void AddListenerForBtnsUnselect()
    {
        for (int i = 0; i < m_NumberBoostersShow; i++)
        {
            // A per-iteration copy, so each listener captures its own slot and not the final value
            // of i.
            int temp = i;
            boostersShow[temp].btnUnSelect.onClick.AddListener(() =>
            {
                // The slot's chosen units go back to the owned count before the slot is marked
                // empty and the selection is saved.
                TransferBackAmountCurrentBooster(m_BoostersChosen[temp]);
                boostersShow[temp].imgBooster.gameObject.SetActive(false);
                boostersShow[temp].imgBGOn.SetActive(false);
                m_BoostersChosen[temp] = BoosterType.Limit;
                ShowAmountCurrentBooster();
                SaveBoostersChosen();
            });
        }
    }

    /// <summary>
    /// Updates each card's owned text and select button, then each slot's chosen text. For a type
    /// already in a slot, it calls TransferToAmountCurrentBoosterShow to top the slot up from owned
    /// stock, and it keeps that card's select button hidden.
    /// </summary>
    private void ShowAmountCurrentBooster()
    {
        for (int i = 0; i < m_NumberBoosters; i++)
        {
            BoosterType bT = boosters[i].boosterType;
            var amountCurBooster = DataManager.s_Instance.GetAmountBooster(bT);
            boosters[i].txtNumCurBooster.text = amountCurBooster.ToString();
            if (!CheckHasBoosterInListChosen(bT))
            {
                boosters[i].btnSelect.gameObject.SetActive(amountCurBooster != 0);
            }
            else
            {
                TransferToAmountCurrentBoosterShow(bT);
                boosters[i].btnSelect.gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < m_NumberBoostersShow; i++)
        {
            var amountBooseterShow = DataManager.s_Instance.GetAmountBoosterChosen(m_BoostersChosen[i]);
            boostersShow[i].txtNumCurBooster.text = amountBooseterShow.ToString();
        }
    }

    private bool CheckHasBoosterInListChosen(BoosterType _boosterType)
    {
        for (int i = 0; i < m_NumberBoostersShow; i++)
        {
            if (m_BoostersChosen[i] == _boosterType) return true;
        }

        return false;
    }

    /// <summary>
    /// Ignores a type that is already in a slot. Otherwise it fills the chosen count from stock and
    /// takes the first empty slot, or the round-robin slot when all are full. If that slot held
    /// another type, it returns that type's chosen units before replacing it. The new selection is
    /// then refreshed and saved.
    /// </summary>
    private void ActiveBoostersShow(BoosterType _boosterType)
    {
        if (CheckHasBoosterInListChosen(_boosterType)) return;
        TransferToAmountCurrentBoosterShow(_boosterType);
        int currentIndexLimit = GetIndexLimit();
        // Moves the round-robin pointer past the slot just used, so the next overwrite while full
        // hits the following slot.
        SetLastIndexLinit(currentIndexLimit);
        boostersShow[currentIndexLimit].InitListBoosters(_boosterType);

        if (m_BoostersChosen[currentIndexLimit] != BoosterType.Limit)
        {
            TransferBackAmountCurrentBooster(m_BoostersChosen[currentIndexLimit]);
            boosters[GetIndexBooster(_boosterType)].btnSelect.gameObject.SetActive(true);
        }

        m_BoostersChosen[currentIndexLimit] = _boosterType;
        ShowAmountCurrentBooster();
        SaveBoostersChosen();
    }

    /// <summary>
    /// Returns 0 when no card has the type.
    /// </summary>
    private int GetIndexBooster(BoosterType _boosterType)
    {
        for (int i = 0; i < m_NumberBoosters; i++)
        {
            if (boosters[i].boosterType == _boosterType) return i;
        }

        return 0;
    }

    /// <summary>
    /// Tops the chosen count up to m_MaxAmountBoosterChosen from the owned count. Example: owned 5
    /// and chosen 1 need 2, so owned becomes 3 and chosen becomes 3. Owned 1 and chosen 0 need 3,
    /// so owned becomes 0 and chosen becomes 1. When chosen is already 3, nothing moves.
    /// </summary>
    private static void TransferToAmountCurrentBoosterShow(BoosterType _boosterType)
    {
        var amountCurrentBooster = DataManager.s_Instance.GetAmountBooster(_boosterType);
        var amountCurrentBoosterChosen = DataManager.s_Instance.GetAmountBoosterChosen(_boosterType);

        ObscuredInt posterAmount;
        ObscuredInt posterChosenAmount;
        var tmp = (ObscuredInt)(m_MaxAmountBoosterChosen - amountCurrentBoosterChosen);
        if (amountCurrentBooster >= tmp)
        {
            posterAmount = amountCurrentBooster - tmp;
            posterChosenAmount = m_MaxAmountBoosterChosen;
        }
        else
        {
            posterAmount = 0;
            posterChosenAmount = amountCurrentBooster + amountCurrentBoosterChosen;
        }

        DataManager.s_Instance.SetAmountBooster(_boosterType, posterAmount);
        DataManager.s_Instance.SetAmountBoosterChosen(_boosterType, posterChosenAmount);
    }

    /// <summary>
    /// Returns the first empty slot. When every slot is filled, it returns the round-robin index
    /// m_NextIndexLimit.
    /// </summary>
    private int GetIndexLimit()
    {
        for (int i = 0; i < m_NumberBoostersShow; i++)
        {
            if (m_BoostersChosen[i] == BoosterType.Limit)
            {
                return i;
            }
        }

        return m_NextIndexLimit;
    }

    /// <summary>
    /// Example with three slots: index 2 gives 3, which wraps to 0; index 0 gives 1.
    /// </summary>
    private void SetLastIndexLinit(int indexLimit)
    {
        m_NextIndexLimit = indexLimit + 1;
        m_NextIndexLimit = m_NextIndexLimit < m_NumberBoostersShow
            ? m_NextIndexLimit
            : m_NextIndexLimit % m_NumberBoostersShow;
    }

    /// <summary>
    /// Moves every chosen unit back to the owned count and sets chosen to zero. Example: owned 2
    /// and chosen 3 become owned 5 and chosen 0. Returns with no change when chosen is zero or
    /// less.
    /// </summary>
    private static void TransferBackAmountCurrentBooster(BoosterType _boosterType)
    {
        var amountCurrentBooster = DataManager.s_Instance.GetAmountBooster(_boosterType);
        var amountBoosterChosen = DataManager.s_Instance.GetAmountBoosterChosen(_boosterType);
        if (amountBoosterChosen <= 0) return;

        var posterAmount = (ObscuredInt)(amountCurrentBooster + amountBoosterChosen);
        var posterChosenAmount = (ObscuredInt)0;

        DataManager.s_Instance.SetAmountBooster(_boosterType, posterAmount);
        DataManager.s_Instance.SetAmountBoosterChosen(_boosterType, posterChosenAmount);
    }

    /// <summary>
    /// Logs the owned and chosen counts of the first six boostersInfo entries, then the round-robin
    /// index.
    /// </summary>
    private void DebugData()
    {
        for (int i = 0; i < 6; i++)
        {
            var valueBoosterCurr = DataManager.s_Instance.GetAmountBooster(DataManager.s_Instance.boostersInfo[i].boosterType);
            var valueBoosterChosen = DataManager.s_Instance.GetAmountBoosterChosen(DataManager.s_Instance.boostersInfo[i].boosterType);
            Debug.Log("Type " + DataManager.s_Instance.boostersInfo[i].boosterType + " Current Booster " + valueBoosterCurr + " Current Booster Chosen " + valueBoosterChosen);
        }
        Debug.Log("Last Index " + m_NextIndexLimit);
    }

    /// <summary>
    /// Appends the integer value of each occupied slot in slot order and skips empty slots.
    /// Example: types with values 0 and 3 give "03".
    /// </summary>
    private void SaveBoostersChosen()
    {
        var resultStr = string.Empty;
        for (int i = 0; i < m_NumberBoostersShow; i++)
        {
            if (m_BoostersChosen[i] != BoosterType.Limit) resultStr += (int)m_BoostersChosen[i];
        }

        ObscuredPrefs.SetString(GameConfig.SAVE_BOOSTERS_CHOSEN, resultStr);
    }

    /// <summary>
    /// Reads the saved string one character at a time. Each digit is an index into boostersInfo,
    /// and its character position is the slot to fill. A type is restored only if it still has
    /// owned or chosen units.
    /// </summary>
    private void ChooseBeginBoosters()
    {
        var strSave = ObscuredPrefs.GetString(GameConfig.SAVE_BOOSTERS_CHOSEN);
        for (int i = 0; i < strSave.Length; i++)
        {
            int index = int.Parse(strSave[i].ToString());
            var boosterType = DataManager.s_Instance.boostersInfo[index].boosterType;

            var amountCurrentBooster = DataManager.s_Instance.GetAmountBooster(boosterType);
            var amountCurrentBoosterChosen = DataManager.s_Instance.GetAmountBoosterChosen(boosterType);

            // X2Drones is skipped only when the player exists and has no drone on either side;
            // with no player yet, it is restored.
            if (boosterType == BoosterType.X2Drones && PlayerController.Instance != null)
            {
                if (!PlayerController.Instance.CheckHasDrone(DroneSide.Right) &&
                    !PlayerController.Instance.CheckHasDrone(DroneSide.Left))
                {
                    continue;
                }
            }

            if (amountCurrentBooster > 0 || amountCurrentBoosterChosen > 0)
            {
                m_BoostersChosen[i] = boosterType;
                boostersShow[i].InitListBoosters(boosterType);
            }
        }
    }
}
