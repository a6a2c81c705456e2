// Stand-in for the Unity engine's runtime services: Application, Debug, Screen, SystemInfo, PlayerPrefs (a file under
// persistentDataPath), Resources (files under Resources/ beside the assemblies), Input (fed by the host) and layers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { Android = 11 }

	public static class Application
	{
		internal static string s_PersistentDataPath;
		public static string persistentDataPath
		{
			get
			{
				if (s_PersistentDataPath == null)
					s_PersistentDataPath = Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), productName);
				Directory.CreateDirectory(s_PersistentDataPath);
				return s_PersistentDataPath;
			}
		}
		public static string version = "1.0.0";
		public static string identifier = "com.highwayshooter.game";
		public static string productName = "Highway Shooter";
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int targetFrameRate = 30;

		public static void OpenURL(string url)
		{
			// The URL is only recorded and logged, whereas Unity hands it to the platform to open.
			Engine.OpenedUrls.Add(url);
			Debug.Log("Open URL: " + url);
		}

		public static void Quit()
		{
			if (Engine.QuitRequested)
				return;
			Engine.Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
			Engine.QuitRequested = true;
			Debug.Log("Application quit");
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Out.WriteLine("Exception: " + exception); }
	}

	public static class Screen
	{
		/// <summary>
		/// These sizes are fixed values, whereas Unity reports the real display size.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
		public static int sleepTimeout;
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class QualitySettings { public static int vSyncCount; }

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			// The ID comes from an environment variable or the machine name, not from the device
			// hardware that Unity uses.
			get { return Environment.GetEnvironmentVariable("GAME_DEVICE_ID") ?? ("device-" + Environment.MachineName.ToLowerInvariant()); }
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;
		static bool s_Dirty;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
						foreach (var p in JsonConvert.DeserializeObject<Dictionary<string, Newtonsoft.Json.Linq.JToken>>(File.ReadAllText(FilePath)))
							s_Values[p.Key] = p.Value.Type == Newtonsoft.Json.Linq.JTokenType.Integer ? (object)p.Value.ToObject<int>()
								: p.Value.Type == Newtonsoft.Json.Linq.JTokenType.Float ? (object)p.Value.ToObject<float>() : p.Value.ToObject<string>();
				}
				return s_Values;
			}
		}

		internal static void Reload() { s_Values = null; s_Dirty = false; }
		internal static void Flush() { if (s_Dirty) Save(); }

		public static void SetInt(string key, int value) { Values[key] = value; s_Dirty = true; }
		public static void SetFloat(string key, float value) { Values[key] = value; s_Dirty = true; }
		public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; s_Dirty = true; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented, new JsonSerializerSettings { FloatFormatHandling = FloatFormatHandling.DefaultValue }));
			s_Dirty = false;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset() : this(string.Empty) { }
		public TextAsset(string text) { m_Bytes = System.Text.Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes); } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			if (type == typeof(GameObject))
				return Engine.LiveObjects().ToArray();
			return Engine.LiveObjects().SelectMany(g => g.m_Components).Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToArray();
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			if (!Directory.Exists(dir))
				return null;
			string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
			if (file == null)
				return null;
			Object asset;
			// A Sprite or Texture2D is created empty without reading the file, whereas Unity loads
			// the image data.
			if (typeof(Sprite).IsAssignableFrom(type))
				asset = new Sprite();
			else if (typeof(Texture).IsAssignableFrom(type))
				asset = new Texture2D(2, 2);
			else
				asset = new TextAsset(File.ReadAllBytes(file));
			asset.name = Path.GetFileName(path);
			return type.IsInstanceOfType(asset) ? asset : null;
		}
	}

	public struct LayerMask
	{
		static readonly string[] s_Names = new string[32];
		static LayerMask()
		{
			s_Names[0] = "Default";
			s_Names[1] = "TransparentFX";
			s_Names[2] = "Ignore Raycast";
			s_Names[4] = "Water";
			s_Names[5] = "UI";
		}

		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }

		/// <summary>The project's layer names, as its tag manager settings hold them.</summary>
		public static void SetLayerName(int layer, string name) { s_Names[layer] = name; }
		public static int NameToLayer(string layerName) { return Array.IndexOf(s_Names, layerName); }
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
			{
				int l = NameToLayer(n);
				if (l >= 0)
					mask |= 1 << l;
			}
			return mask;
		}
	}

	public enum KeyCode { Escape = 27, Space = 32 }
	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		static readonly List<KeyCode> s_PendingDown = new List<KeyCode>(), s_PendingUp = new List<KeyCode>();
		static bool s_PointerHeld, s_PointerDown, s_PointerUp, s_PendingPress, s_PendingRelease;
		static Vector3 s_Pointer, s_LastPointer;

		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition { get { return s_Pointer; } }
		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_PointerDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_PointerUp; }
		/// <summary>
		/// Only the one host pointer exists, so the count is 0 or 1 and tapCount is always 1, even
		/// with multiTouchEnabled, whereas Unity reports every finger and counts taps.
		/// </summary>
		public static int touchCount { get { return s_PointerHeld || s_PointerUp ? 1 : 0; } }
		public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }
		public static Touch GetTouch(int index)
		{
			TouchPhase phase = s_PointerDown ? TouchPhase.Began : s_PointerUp ? TouchPhase.Ended : s_Pointer != s_LastPointer ? TouchPhase.Moved : TouchPhase.Stationary;
			return new Touch { fingerId = 0, position = s_Pointer, deltaPosition = s_Pointer - s_LastPointer, phase = phase, tapCount = 1 };
		}

		/// <summary>Host input: a key pressed (and released) in the next frame.</summary>
		public static void PressKey(KeyCode key) { s_PendingDown.Add(key); s_PendingUp.Add(key); }
		/// <summary>Host input: the pointer (mouse or one finger) in screen pixels.</summary>
		public static void PointerPress(Vector2 screen) { s_Pointer = screen; s_PendingPress = true; }
		public static void PointerMove(Vector2 screen) { s_Pointer = screen; }
		public static void PointerRelease() { s_PendingRelease = true; }

		internal static void BeginFrame()
		{
			foreach (KeyCode k in s_PendingDown) { s_Down.Add(k); s_Held.Add(k); }
			s_PendingDown.Clear();
			if (s_PendingPress) { s_PointerDown = s_PointerHeld = true; s_PendingPress = false; }
			else if (s_PendingRelease) { s_PointerUp = true; s_PointerHeld = false; s_PendingRelease = false; }
		}
		internal static void EndFrame()
		{
			s_Down.Clear();
			s_Up.Clear();
			foreach (KeyCode k in s_PendingUp) { s_Held.Remove(k); s_Up.Add(k); }
			s_PendingUp.Clear();
			s_PointerDown = s_PointerUp = false;
			s_LastPointer = s_Pointer;
		}
		internal static void Reset()
		{
			s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_PendingDown.Clear(); s_PendingUp.Clear();
			s_PointerHeld = s_PointerDown = s_PointerUp = s_PendingPress = s_PendingRelease = false;
			s_Pointer = s_LastPointer = Vector3.zero;
		}
	}
}
