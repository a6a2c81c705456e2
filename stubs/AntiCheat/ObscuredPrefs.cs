// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs: values kept in PlayerPrefs under their own keys, apart from plain keys.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		// Obscured entries live under this prefix, so a plain PlayerPrefs key of the same name is another entry.
		public const string KeyPrefix = "ACTk.";

		static string Key(string key) => KeyPrefix + key;

		public static void SetInt(string key, int value) => PlayerPrefs.SetInt(Key(key), value);
		public static int GetInt(string key, int defaultValue = 0) => PlayerPrefs.GetInt(Key(key), defaultValue);

		public static void SetString(string key, string value) => PlayerPrefs.SetString(Key(key), value);
		public static string GetString(string key, string defaultValue = "") => PlayerPrefs.GetString(Key(key), defaultValue);

		public static void SetBool(string key, bool value) => PlayerPrefs.SetInt(Key(key), value ? 1 : 0);
		public static bool GetBool(string key, bool defaultValue = false) => PlayerPrefs.GetInt(Key(key), defaultValue ? 1 : 0) != 0;

		public static bool HasKey(string key) => PlayerPrefs.HasKey(Key(key));
	}
}
