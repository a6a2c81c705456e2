// Stand-in for Anti-Cheat Toolkit's detectors: nothing is detected on its own; ReportCheat() plays a detection.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
	public static class ObscuredCheatingDetector
	{
		static readonly Detection s_Detection = new Detection();

		public static void StartDetection(Action callback) => s_Detection.Start(callback);
	}

	public static class SpeedHackDetector
	{
		static readonly Detection s_Detection = new Detection();

		public static void StartDetection(Action callback) => s_Detection.Start(callback);
		public static bool ReportCheat() => s_Detection.Report();
	}

	sealed class Detection
	{
		Action m_Callback;

		public Detection() { Engine.Resetting += () => m_Callback = null; }

		public void Start(Action callback) => m_Callback = callback;

		// Plays a detected cheat: the running detection stops and its callback runs on the next frame.
		public bool Report()
		{
			Action cb = m_Callback;
			m_Callback = null;
			if (cb == null)
				return false;
			Engine.Post(cb);
			return true;
		}
	}
}
