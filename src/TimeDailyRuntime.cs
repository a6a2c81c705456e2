/*
 * Runs a seven-step daily login reward stored in PlayerPrefs. The first instance persists, and
 * once per second of real time TimeUpdate refreshes the countdown, recomputes isReward and informs
 * the daily panel and the notification icon. TimeOnInitDay holds the midnight the streak started,
 * and whole days since then give the day index. DayNextReward holds the following midnight, and
 * DayReward plus an index marks claimed days. A claim needs every earlier day claimed; otherwise
 * the streak restarts at day 0.
 */
using System;
using System.Globalization;
using UnityEngine;

public class TimeDailyRuntime : MonoBehaviour
{
	public string valueDayRuntime;

	public string valueTimeleft;

	public bool isReward;

	public int dayCurrent;

	public double dayOnInit;

	public const string KEY_TIME_ON_INIT = "TimeOnInitDay";

	public const string KEY_DAY_REWARD = "DayReward";

	public const string KEY_DAY_MAX = "KeyDayMax";

	public const string KEY_DAY_NEXT = "DayNextReward";

	public const int MAX_DAY = 7;

	/// <summary>
	/// Days 0 to 5 pay coins by index, and day 6 or any later day pays the last entry as gems.
	/// Example: day 3 gives 400 coins.
	/// </summary>
	public int[] m_Receive = new int[]
	{
		100,
		200,
		300,
		400,
		500,
		700,
		2
	};

	public static TimeDailyRuntime instance;

	/// <summary>
	/// Accumulates unscaled time, so TimeUpdate runs about once per timeMax seconds even while the
	/// game is paused.
	/// </summary>
	private float timeCurrent = 0f;

	private float timeMax = 1f;

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
			// DontDestroyOnLoad works only on root objects, so a child instance stays tied to its
			// parent.
			if (base.transform.parent == null)
			{
				UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			}
		}
		else if (this != instance)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void Start()
	{
		Init();
	}

	private void Update()
	{
		timeCurrent += Time.unscaledDeltaTime;
		if (timeCurrent >= timeMax)
		{
			timeCurrent = 0f;
			TimeUpdate();
		}
	}

	public void Init()
	{
		// Only a first run, with no next-reward time stored, starts a new streak.
		if (!PlayerPrefs.HasKey("DayNextReward"))
		{
			ResetDaily();
		}
	}

	private void TimeUpdate()
	{
		TimeSpan distanceDayReviced = GetDistanceDayReviced();
		// Shows only the hours, minutes and seconds parts; whole days in the span are not shown.
		valueTimeleft = $"{distanceDayReviced.Hours:D2}:{distanceDayReviced.Minutes:D2}:{distanceDayReviced.Seconds:D2}";
		CheckDailyOnRunTime();
		if (PanelTimeSpanDaily.instance != null)
		{
			// Once the next-reward time has passed while the panel is open, the reward is claimed
			// without a button press.
			if (GetDistanceDayReviced().TotalDays < 0.0)
			{
				ButtonRewardDaily();
			}
			PanelTimeSpanDaily.instance.UpdateInfomation();
		}
		if (CheckStarNotification.instance != null)
		{
			CheckStarNotification.instance.CheckStarNotifi(isReward);
		}
		dayCurrent = (int)GetDayOnInit();
	}

	private void ResetDaily()
	{
		DateTime now = DateTime.Now;
		DateTime dateTime = new DateTime(now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
		SaveDataDateTime("TimeOnInitDay", dateTime);
		SaveDateNext();
		// Clears claim flags from day 0 up to the highest day index reached, inclusive; KeyDayMax
		// 4 clears DayReward0 to DayReward4.
		for (int i = 0; i <= GetDayMaxDaily(); i++)
		{
			SaveDayReward(i, 0);
		}
	}

	private double GetDayOnInit()
	{
		// This throws when the stored string is missing. Dates are kept in the invariant format,
		// so a change of device language or region does not affect them.
		DateTime d = DateTime.Parse(PlayerPrefs.GetString("TimeOnInitDay"), CultureInfo.InvariantCulture);
		// The day index comes from truncating this value; 1.5 days after the start midnight is day
		// 1.
		TimeSpan timeSpan = DateTime.Now.Subtract(d);
		dayOnInit = timeSpan.TotalDays;
		return timeSpan.TotalDays;
	}

	private TimeSpan GetDistanceDayReviced()
	{
		DateTime dataDateTime = GetDataDateTime("DayNextReward");
		return dataDateTime.Subtract(DateTime.Now);
	}

	public void SaveDataDateTime(string key, DateTime datetimeCurrent)
	{
		PlayerPrefs.SetString(key, datetimeCurrent.ToString(CultureInfo.InvariantCulture));
	}

	public DateTime GetDataDateTime(string key)
	{
		return DateTime.Parse(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture);
	}

	public void SaveDayReward(int day, int isreward)
	{
		PlayerPrefs.SetInt("DayReward" + day, isreward);
	}

	public bool GetDayReward(int day)
	{
		if (PlayerPrefs.GetInt("DayReward" + day, 0) == 0)
		{
			return false;
		}
		return true;
	}

	public int GetDayMaxDaily()
	{
		return PlayerPrefs.GetInt("KeyDayMax");
	}

	private void SaveDateNext()
	{
		DateTime now = DateTime.Now;
		DateTime dateTime = now.AddDays(1.0);
		DateTime datetimeCurrent = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 0, 0, 0);
		SaveDataDateTime("DayNextReward", datetimeCurrent);
	}

	/// <summary>
	/// Claims the reward for the current day index. On day 0 it moves the start to today's midnight
	/// before paying. On later days it pays only when isReward is set and every earlier day was
	/// claimed; otherwise it resets the streak and pays day 0. KeyDayMax then rises to the day
	/// index if higher, which widens what ResetDaily clears.
	/// </summary>
	public void SetRewardDay()
	{
		double dayOnInit = GetDayOnInit();
		int num = (int)dayOnInit;
		if (num == 0)
		{
			if (!GetDayReward(0))
			{
				DateTime now = DateTime.Now;
				DateTime datetimeCurrent = new DateTime(now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
				SaveDataDateTime("TimeOnInitDay", datetimeCurrent);
				RewardGiveDay(0);
			}
		}
		else if (isReward)
		{
			if (checkRewardDayAfter(num))
			{
				RewardGiveDay(num);
			}
			else
			{
				ResetDaily();
				RewardGiveDay(0);
			}
		}
		if (PanelTimeSpanDaily.instance != null)
		{
			PanelTimeSpanDaily.instance.UpdateInfomation();
		}
		if (num >= GetDayMaxDaily())
		{
			PlayerPrefs.SetInt("KeyDayMax", num);
		}
	}

	private void RewardGiveDay(int day)
	{
		SaveDayReward(day, 1);
		// Moves the next reward time to the coming midnight, so isReward stays false until then.
		SaveDateNext();
		if (day < m_Receive.Length - 1)
		{
			int num = m_Receive[day];
			BattleManager.Instance.playerInfo.AddCoin(num);
			NotifyInfo.Instance.SetInfo("You got", num.ToString(), "coins", true, true);
			AchievementControl.instance.ReportValueAchievement(AchievementCategory.RewardDailyDay, 1L, true);
		}
		else
		{
			int num = m_Receive[m_Receive.Length - 1];
			BattleManager.Instance.playerInfo.AddGem(num);
			NotifyInfo.Instance.SetInfo("You got", num.ToString(), "gems", true, true);
			AchievementControl.instance.ReportValueAchievement(AchievementCategory.RewardDailyDay, 1L, true);
		}
		GoogleAnalyticsControl.instance.LogEventHaveLevel(TypeAnalyticsEvent.DailyReward, "Day_" + day);
	}

	public void ButtonRewardDaily()
	{
		SetRewardDay();
		if (PanelTimeSpanDaily.instance != null)
		{
			PanelTimeSpanDaily.instance.GetDailyReward();
		}
	}

	private void CheckDailyOnRunTime()
	{
		if (!GetDayReward(0))
		{
			isReward = true;
			return;
		}
		double totalDays = GetDistanceDayReviced().TotalDays;
		if (totalDays <= 0.0)
		{
			// After the next-reward time, a reward is due only if today's index is not already
			// claimed.
			isReward = (GetDayReward((int)GetDayOnInit()) ? false : true);
		}
		else
		{
			isReward = false;
		}
	}

	/// <summary>
	/// True when days 0 through day−1 are all claimed; day 3 needs DayReward0, DayReward1 and
	/// DayReward2 set. Day 0 needs nothing.
	/// </summary>
	private bool checkRewardDayAfter(int day)
	{
		bool result = true;
		if (day == 0)
		{
			result = true;
		}
		else
		{
			for (int i = 0; i < day; i++)
			{
				if (!GetDayReward(i))
				{
					result = false;
					break;
				}
			}
		}
		return result;
	}
}
