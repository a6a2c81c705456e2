// Stand-in for Unity Ads, legacy engine API (UnityEngine.Advertisements): shows nothing; every video plays to the end.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		/// <summary>Placements shown, oldest first (stand-in only).</summary>
		public static readonly List<string> Shown = new List<string>();

		static Advertisement()
		{
			Engine.Resetting += () =>
			{
				isShowing = false;
				Shown.Clear();
			};
		}

		public static bool isShowing { get; private set; }

		/// <summary>A video is ready whenever none is playing.</summary>
		public static bool IsReady() => !isShowing;

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Action<ShowResult> callback = showOptions?.resultCallback;
			if (isShowing)
			{
				Debug.Log("[UnityAds] show refused: a video is already playing");
				Engine.Post(() => callback?.Invoke(ShowResult.Failed));
				return;
			}
			isShowing = true;
			Shown.Add(placementId);
			Debug.Log("[UnityAds] video shown: " + placementId);
			Engine.Post(() =>
			{
				isShowing = false;
				callback?.Invoke(ShowResult.Finished);
			});
		}
	}
}
