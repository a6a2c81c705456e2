using UnityEngine;

public class LocalNotificationAndroid : MonoBehaviour
{
    AndroidJavaObject localNotifi;
    AndroidJavaObject activityContext;
	// Use this for initialization

	void Start(){
	}

	/// <summary>
	/// timeStart is an "HH:mm" text and secondInverval is the repeat period in seconds. The
	/// controller passes "00:00" and 86400.
	/// </summary>
	public void ScheduleLocalNotification(string title, string[] lstContent, string timeStart, int secondInverval, string icongame ) {
	}

	/// One Push notification - unity controller
	public void OnePushLocalNotification(string _title, string _Content, string _iconNotifi, int DelaySecond) {
	}
}
