/*
 * Writes a countdown into a Text as "m : ss" or "hh : mm : ss", padding values below 10 with a
 * zero. After FormatDay, the three-part form switches to whole days once hours reach 24.
 */
using UnityEngine;
using UnityEngine.UI;

public class CounterUI : MonoBehaviour
{
    public int id;
    public Text text;
    private bool m_IsFormatDay;

    private string m_TempSecond;
    private string m_TempMinute;
    private string m_TempHour;

    public void UpdateText(float sec, int min)
    {
        // Seconds are truncated, not rounded: 9.8 shows as "09".
        m_TempSecond = sec >= 10 ? string.Format("{0}", (int)sec) : string.Format("0{0}", (int)sec);

        text.text = string.Format("{0} : {1:0}", min, m_TempSecond);
    }

    public void UpdateText(float sec, int min, int hour)
    {
        if (m_IsFormatDay)
        {
            if (hour >= 24)
            {
                // Integer division: 50 hours shows "2 day".
                text.text = string.Format("{0} day", hour / 24);
                return;
            }
        }

        m_TempSecond = sec >= 10 ? string.Format("{0}", (int)sec) : string.Format("0{0}", (int)sec);
        m_TempMinute = min < 10 ? string.Format("0{0}", min) : string.Format("{0}", min);
        m_TempHour = hour < 10 ? string.Format("0{0}", hour) : string.Format("{0}", hour);

        text.text = string.Format("{0:0} : {1:0} : {2:0}", m_TempHour, m_TempMinute, m_TempSecond);
    }

    /// <summary>
    /// Returns this so it can be chained. Nothing in the class sets the flag back to false.
    /// </summary>
    public CounterUI FormatDay()
    {
        m_IsFormatDay = true;
        return this;
    }
}
