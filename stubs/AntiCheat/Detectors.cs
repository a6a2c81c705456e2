// Stand-in for Anti-Cheat Toolkit's detectors: nothing is detected on its own; ReportCheat() plays a detection.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
	public static class ObscuredCheatingDetector
	{
		static Action s_Callback;

		public static bool IsRunning => s_Callback != null;

		public static void StartDetection(Action callback)
		{
			Watch.Hook();
			s_Callback = callback;
		}

		// Plays a detected cheat: the running detection stops and its callback runs on the next frame.
		public static bool ReportCheat()
		{
			var cb = s_Callback;
			s_Callback = null;
			if (cb == null)
				return false;
			Engine.Post(cb);
			return true;
		}

		internal static void Clear() => s_Callback = null;
	}

	public static class SpeedHackDetector
	{
		static Action s_Callback;

		public static bool IsRunning => s_Callback != null;

		public static void StartDetection(Action callback)
		{
			Watch.Hook();
			s_Callback = callback;
		}

		// Plays a detected speed hack: the running detection stops and its callback runs on the next frame.
		public static bool ReportCheat()
		{
			var cb = s_Callback;
			s_Callback = null;
			if (cb == null)
				return false;
			Engine.Post(cb);
			return true;
		}

		internal static void Clear() => s_Callback = null;
	}

	static class Watch
	{
		internal static void Hook()
		{
			Engine.Resetting -= Clear;
			Engine.Resetting += Clear;
		}

		static void Clear()
		{
			ObscuredCheatingDetector.Clear();
			SpeedHackDetector.Clear();
		}
	}
}
