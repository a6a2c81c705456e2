/*
 * Wraps an Android Java local-notification plugin. Awake fetches the current Unity activity and
 * creates the plugin object. Each public method forwards its arguments, plus that activity, to a
 * named plugin method through AndroidJavaObject.Call. Both fields are set only in Awake, so it
 * must run before any call.
 */
using UnityEngine;

public class LocalNotificationAndroid : MonoBehaviour
{
    AndroidJavaObject localNotifi;
    AndroidJavaObject activityContext;
	// Use this for initialization

	void Awake(){
		// UnityPlayer.currentActivity is the Android context that every plugin method receives as
		// its first argument.
		activityContext = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		localNotifi = new AndroidJavaObject("com.localnotification.LocalNotificationPlugin");
	}

	public void ScheduleLocalNotification(string title, string[] lstContent, string timeStart, int secondInverval, string icongame ) {
		localNotifi.Call("scheduleRepeating", activityContext, title, lstContent, timeStart, secondInverval, icongame);
	}

	/// One Push notification - unity controller
	public void OnePushLocalNotification(string _title, string _Content, string _iconNotifi, int DelaySecond) {
		localNotifi.Call("scheduleOnePush", activityContext, _title, _Content, _iconNotifi, DelaySecond);
	}

	public void CancelOnePushLocalNotification() {
		localNotifi.Call("cancelOnePush", activityContext);
	}

	public void CancelAllLocalNotification() {
		localNotifi.Call("cancelAll", activityContext);
	}

	public void ClearAllLocalNotification() {
		localNotifi.Call("clearAll", activityContext);
	}
}
