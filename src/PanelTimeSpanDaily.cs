/*
 * Shows the daily-reward state kept by TimeDailyRuntime: a check mark for each received day out of
 * seven, which day's reward was received, and the time left. The static instance is cleared on
 * destroy so it does not keep pointing at a destroyed panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelTimeSpanDaily : MonoBehaviour
{

    public static PanelTimeSpanDaily instance;
    public Text txtDayTime;
    public Text txtDayReceived;
    public GameObject[] lstChecked;
    public Animator myAnimator;
    private void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }

    void ResetAllChecked()
    {
        for (int i = 0; i < lstChecked.Length; i++)
        {
            lstChecked[i].SetActive(false);
        }
    }

    void ResetUI()
    {
        ResetAllChecked();
        UpdateInfomation();
    }

    public void GetDailyReward()
    {
        UpdateInfomation();
    }

    // Use this for initialization
    void Start()
    {
        UpdateInfomation();
    }

    public void ButtonBack()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.MenuTrasitionOut);
        myAnimator.Play("Hide");
    }

    /// <summary>
    /// Reads days 0 to 6, so lstChecked needs at least seven entries. dayCurrent is zero-based, so
    /// index 0 shows as "day 1".
    /// </summary>
    public void UpdateInfomation()
    {
        for (int i = 0; i < 7; i++)
        {
            if (!TimeDailyRuntime.instance.GetDayReward(i))
            {
                lstChecked[i].SetActive(false);
            }
            else
            {
                lstChecked[i].SetActive(true);
            }
        }
        txtDayReceived.text = "Reward of day " + (TimeDailyRuntime.instance.dayCurrent + 1) + " was received";
        txtDayTime.text = TimeDailyRuntime.instance.valueTimeleft;
    }
}
