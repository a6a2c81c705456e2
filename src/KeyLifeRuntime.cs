/*
 * Regenerates keys in real time up to MAX_KEY: one per ten minutes, or one per minute with isTest
 * on. Two PlayerPrefs timestamps carry the state: KEY_TIME_NEXT, when the next key is due, and
 * KEY_TIME_REAL, the last moment the game was seen running. On start and on resume, time away is
 * turned into keys, and Update ticks once per real second even when timeScale is 0. On quit, a
 * local notification is scheduled with a delay that grows with the missing keys.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class KeyLifeRuntime : MonoBehaviour
{

    public static KeyLifeRuntime instance;
    public const int MAX_KEY = 10;
    public const string KEY_TIME_NEXT = "key_time_next";
    public const string KEY_TIME_REAL = "key_time_real";
    public int DebugNumLife;
    public bool isActionText = false;
    public bool isTest = false;

    public string[] lstTextNotificationGasoline;

    private float timeCurrent;
    private float timeMax = 1;

    public string valueTimeLeft = string.Empty;

    public static int s_CountDown;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {

        CheckKeyOnStart();

    }

    private void CheckKeyOnStart()
    {
        // No saved schedule means a first run, so the timer simply starts.
        if (!PlayerPrefs.HasKey(KEY_TIME_NEXT))
        {
            ResetKeyTimeLife();
        }
        else
        {
            if ((int)BattleManager.Instance.playerInfo.key < MAX_KEY)
            {

                int timeNumber;
                var timeTest = GetNumberKeyOnStartGame();
                // Whole minutes away divided by MAX_KEY gives the keys earned, capped at the
                // missing count. Away 35 minutes with 7 keys gives 3 and fills to 10; with 8 keys
                // it gives 3, cut to 2. Only when at least one key is added does the timer restart
                // from now.
                timeNumber = ((int)timeTest.TotalMinutes) / MAX_KEY;
                if (isTest)
                {
                    timeNumber = (int)(GetNumberKeyOnStartGame().TotalMinutes);
                }
                if (timeNumber > 0)
                {
                    int RemainKey = MAX_KEY - (int)BattleManager.Instance.playerInfo.key;
                    if (timeNumber > RemainKey)
                    {
                        timeNumber = RemainKey;
                    }
                    BattleManager.Instance.playerInfo.AddKey(timeNumber);
                    ResetKeyTimeLife();
                }
            }
        }


    }

    /// <summary>
    /// Counts unscaled time, so a paused game still ticks, and runs TimeLifeUpdate about once per
    /// second.
    /// </summary>
    void Update()
    {
        timeCurrent += Time.unscaledDeltaTime;
        if (timeCurrent >= timeMax)
        {
            timeCurrent = 0;
            TimeLifeUpdate();
        }

    }

    /// <summary>
    /// Refreshes the countdown in the top bar. At MAX_KEY it passes false to SetTimeKey and
    /// returns, so neither timestamp changes while keys are full.
    /// </summary>
    private void TimeLifeUpdate()
    {
        int lifeNumber = (int)(BattleManager.Instance.playerInfo.key);
        DebugNumLife = lifeNumber;
        if (lifeNumber < MAX_KEY)
        {
            isActionText = true;
            if (UITopPlayerInfo.s_Instance)
                UITopPlayerInfo.s_Instance.SetTimeKey(valueTimeLeft, isActionText);
        }
        else
        {
            isActionText = false;
            if (UITopPlayerInfo.s_Instance)
                UITopPlayerInfo.s_Instance.SetTimeKey(valueTimeLeft, isActionText);
            return;

        }

        var differTime = GetDistanceTime();
        // A negative remaining time means the due moment has passed: one key is added and a new
        // wait starts.
        if (differTime.TotalMinutes < 0)
        {
            Debug.Log("add key");
            BattleManager.Instance.playerInfo.AddKey(1);
            ResetKeyTimeLife();

        }

        if (differTime.TotalHours <= 0)
        {
            valueTimeLeft = string.Format("{0:D2}:{1:D2}:{2:D2}", 0, 0, 0);
        }
        else
        {
            // TotalHours and TotalMinutes are whole totals, not remainders. With 9 minutes 30
            // seconds left the text is 00:09:30.
            valueTimeLeft = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)(differTime.TotalHours), (int)(differTime.TotalMinutes), differTime.Seconds);
        }
        // Saving the current time every second is what lets CheckKeyOnStart measure time away
        // after a restart.
        SaveDataTime(KEY_TIME_REAL, System.DateTime.Now);
    }
    /// <summary>
    /// Positive while the next key is still pending, negative once it is due.
    /// </summary>
    private System.TimeSpan GetDistanceTime()
    {
        var timeTest = System.DateTime.Parse(PlayerPrefs.GetString(KEY_TIME_NEXT));
        System.TimeSpan differencetime = timeTest.Subtract(System.DateTime.Now);
        return differencetime;
    }

    private System.TimeSpan GetNumberKeyOnStartGame()
    {
        // Timestamps are written with DateTime.ToString and read back with DateTime.Parse, both
        // using the current culture.
        var timeTest = System.DateTime.Parse(PlayerPrefs.GetString(KEY_TIME_REAL));
        System.TimeSpan differencetime = System.DateTime.Now.Subtract(timeTest);
        return differencetime;
    }

    /// <summary>
    /// The next key is due in 10 minutes (1 in test mode), and time away is measured from now.
    /// </summary>
    void ResetKeyTimeLife()
    {
        System.DateTime timeNext = System.DateTime.Now.AddMinutes(10);
        if (isTest)
        {
            timeNext = System.DateTime.Now.AddMinutes(1);
        }

        SaveDataTime(KEY_TIME_NEXT, timeNext);
        SaveDataTime(KEY_TIME_REAL, System.DateTime.Now);
    }

    public void ActionSubtractKey()
    {
        // A count of MAX_KEY - 1, as right after spending from a full stock, means no timer was
        // running, so a fresh wait starts. At lower counts the running timer is kept.
        if ((int)BattleManager.Instance.playerInfo.key == MAX_KEY - 1)
        {
            ResetKeyTimeLife();

        }
    }

    public void SaveDataTime(string key, System.DateTime timeCurrent)
    {
        PlayerPrefs.SetString(key, timeCurrent.ToString());
    }
    public System.DateTime GetDataTime(string key)
    {
        return System.DateTime.Parse(PlayerPrefs.GetString(key));
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {

        }
        else
        {
            // On resume, time spent in the background is turned into keys just as on start.
            CheckKeyOnStart();
        }
    }

    private void OnApplicationQuit()
    {
        if ((int)BattleManager.Instance.playerInfo.key < MAX_KEY)
        {
            // The delay is missing keys times 600: with 7 keys it is 3 × 600 = 1800. The message
            // is picked at random from lstTextNotificationGasoline.
            LocalNotificationController.s_Instance.ScheduleLocalNotificationOnePush(
                lstTextNotificationGasoline[Random.Range(0, lstTextNotificationGasoline.Length)],
                (MAX_KEY - (int)BattleManager.Instance.playerInfo.key) * 60 * MAX_KEY);
        }

    }
}
