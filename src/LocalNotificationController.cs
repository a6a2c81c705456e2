/*
 * Singleton that decides when Android local notifications are scheduled, cancelled and cleared,
 * delegating each action to the LocalNotificationAndroid component. On Start it clears shown
 * notifications. Once per PlayerPrefs flag, it cancels all notifications and schedules the
 * repeating daily one. It then cancels any pending one-push notification. A one-push request
 * cancels the earlier one-push before scheduling the new one.
 */
using UnityEngine;
using UniRx;

public class LocalNotificationController : MonoBehaviour
{
    public string titleNotification;
    public string contentNotification;
    public int timeDelayReplayNotify;
    public string iconName;
    public string[] listNotifyText;
    public string timeStart = "00:00";
    /// <summary>
    /// Passed to the plugin as the repeat interval in seconds: 24 * 3600 = 86400.
    /// </summary>
    public int timeInterval = 24 * 3600; // 1 day
    public LocalNotificationAndroid localNotificationAndroid;
    public LocalNotificationIOS localNotificationIOS;

    private static LocalNotificationController m_Instance;
    private string pushRepeatDayVersion2 = "PushRepeatDayVersion2"; // adđ version to push off day
    /// <summary>
    /// Lazy accessor: before Awake has registered an instance, it finds one in the scene and keeps
    /// it across scene loads.
    /// </summary>
    public static LocalNotificationController s_Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameObject.FindObjectOfType<LocalNotificationController>();
                DontDestroyOnLoad(m_Instance.gameObject);
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Keeps the first instance, and a later duplicate destroys its own GameObject. Only a root
    /// object is made persistent, because DontDestroyOnLoad applies to root GameObjects.
    /// </summary>
    void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
            if (transform.parent == null)
            {
                DontDestroyOnLoad(gameObject);
            }
        }
        else if (this != m_Instance)
        {
            Destroy(gameObject);
        }

    }

    // Use this for initialization
    void Start()
    {
        ClearAllLocalNotification();
        // The flag reads 0 until it is set here, so the cancel-and-reschedule block runs once;
        // later launches leave the repeating schedule as it is.
        if (PlayerPrefs.GetInt(pushRepeatDayVersion2,0) == 0) {
            PlayerPrefs.SetInt(pushRepeatDayVersion2,1);
            StopAllLocalNotification();
            ScheduleLocalNotification();
        }

        StopLocalNotificationGasolineKey();
    }

    private void ScheduleLocalNotification() // Day notification 
    {
        localNotificationAndroid.ScheduleLocalNotification(titleNotification, listNotifyText, timeStart, timeInterval, iconName);
    }

    public void ScheduleLocalNotificationOnePush(string contentNotification, int _timeDelayStartNotify)
    {
        // Cancels the previous one-push first, so scheduling again replaces rather than adds.
        StopLocalNotificationGasolineKey();
        localNotificationAndroid.OnePushLocalNotification(titleNotification, contentNotification, iconName, _timeDelayStartNotify);
    }

    public void StopLocalNotificationGasolineKey() {
        localNotificationAndroid.CancelOnePushLocalNotification();
    }

    public void StopAllLocalNotification()
    {
        localNotificationAndroid.CancelAllLocalNotification();
    }

    public void ClearAllLocalNotification()
    {
        localNotificationAndroid.ClearAllLocalNotification();
    }

}
