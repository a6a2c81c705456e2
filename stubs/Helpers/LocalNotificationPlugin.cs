// Stand-in for the game's Android local-notification plugin, the Java class com.localnotification.LocalNotificationPlugin
// that LocalNotificationAndroid reaches through AndroidJavaObject. Nothing is shown on this machine: it keeps what the
// device would hold, the pending notifications (the daily repeating one and the one-off push) and those cancelled, in
// LocalNotifications.json in the save folder, so they outlast a restart as the device's alarms do.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace com.localnotification
{
	[Serializable]
	public class PendingNotification
	{
		public const string Daily = "daily", OnePush = "push";

		public string id;
		public string title;
		public string[] contents;
		public string icon;
		public string timeStart;
		public int repeatSeconds;
		public int delaySeconds;
		public string scheduledAt;
	}

	public static class LocalNotificationPlugin
	{
		class State
		{
			public List<PendingNotification> scheduled = new List<PendingNotification>();
			public List<PendingNotification> cancelled = new List<PendingNotification>();
		}

		static State s_State;
		static string s_File;

		/// <summary>The notifications waiting to fire (stand-in only).</summary>
		public static List<PendingNotification> Scheduled => Load().scheduled;
		/// <summary>The notifications cancelled before they fired, oldest first (stand-in only).</summary>
		public static List<PendingNotification> Cancelled => Load().cancelled;

		static State Load()
		{
			string file = Path.Combine(Application.persistentDataPath, "LocalNotifications.json");
			if (s_State == null || s_File != file)
			{
				s_File = file;
				s_State = File.Exists(file) ? JsonConvert.DeserializeObject<State>(File.ReadAllText(file)) : new State();
			}
			return s_State;
		}

		static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(s_File));
			File.WriteAllText(s_File, JsonConvert.SerializeObject(s_State, Formatting.Indented));
		}

		static void Put(PendingNotification n)
		{
			n.scheduledAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			Load().scheduled.RemoveAll(p => p.id == n.id);
			s_State.scheduled.Add(n);
			Save();
			Debug.Log("[Notification] scheduled " + n.id + ": " + n.title);
		}

		static void Cancel(Predicate<PendingNotification> which)
		{
			State state = Load();
			state.cancelled.AddRange(state.scheduled.FindAll(which));
			state.scheduled.RemoveAll(which);
			Save();
		}

		// Repeats every intervalSeconds from the next timeStart ("HH:mm"), showing one of contents each time.
		public static void scheduleRepeating(AndroidJavaObject context, string title, string[] contents, string timeStart, int intervalSeconds, string icon)
		{
			Put(new PendingNotification { id = PendingNotification.Daily, title = title, contents = contents, timeStart = timeStart, repeatSeconds = intervalSeconds, icon = icon });
		}

		// Fires once after delaySeconds, replacing a one-off push still pending.
		public static void scheduleOnePush(AndroidJavaObject context, string title, string content, string icon, int delaySeconds)
		{
			Put(new PendingNotification { id = PendingNotification.OnePush, title = title, contents = new[] { content }, delaySeconds = delaySeconds, icon = icon });
		}

		public static void cancelOnePush(AndroidJavaObject context)
		{
			Cancel(p => p.id == PendingNotification.OnePush);
		}

		public static void cancelAll(AndroidJavaObject context)
		{
			Cancel(p => true);
		}

		// Removes shown notifications from the tray; none is shown here.
		public static void clearAll(AndroidJavaObject context)
		{
		}
	}
}
