// Stand-in for the Google Analytics v4 Unity plugin (GoogleAnalyticsV4): keeps every hit in a list and logs it; sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	/// <summary>Every hit logged since start or the last Engine.Reset, oldest first (stand-in only).</summary>
	public static readonly List<string> Hits = new List<string>();

	static GoogleAnalyticsV4()
	{
		Engine.Resetting += () => Hits.Clear();
	}

	void Hit(string hit)
	{
		Hits.Add(hit);
		Debug.Log("[Analytics] " + hit);
	}

	public void StartSession() => Hit("session start");

	public void LogScreen(string title) => Hit("screen " + title);

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) => Hit($"event {eventCategory} / {eventAction} / {eventLabel} / {value}");

	public void LogSocial(string socialNetwork, string socialAction, string socialTarget) => Hit($"social {socialNetwork} / {socialAction} / {socialTarget}");

	public void LogException(string exceptionDescription, bool isFatal) => Hit($"exception{(isFatal ? " (fatal)" : "")} {exceptionDescription}");
}
