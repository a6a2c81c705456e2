using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Start
{
	/// <summary>
	/// The host's part: project settings, the scenes of the build, the first load, and typed input.
	/// </summary>
	public static class Program
	{
		public static int FramesPerCommand = 30;

		public static int Main(string[] args)
		{
			Host.Boot();
			Console.WriteLine(Host.InMainMenu() ? "Main menu shown. Type 'help' for commands." : "The main menu did not show.");
			string line;
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				if (line == "quit" || line == "exit")
				{
					Engine.Run(Application.Quit);
					break;
				}
				try
				{
					Console.WriteLine(Execute(line));
				}
				catch (Exception e)
				{
					Console.WriteLine("Error: " + (e is TargetInvocationException t ? t.InnerException : e).Message);
				}
			}
			if (!Engine.QuitRequested)
				Engine.Run(Application.Quit);
			return 0;
		}

		public const string Help = @"Commands:
  Class.Method [args]   call a method on the live instance of a game class, as a button or animation event does
  Class.field           show a field or property of the live instance (or a static one)
  frames N              run N frames (one frame is 1/30 s)
  press X Y | move X Y | release   the pointer, in screen pixels (720 x 1280)
  key Escape            press a key (Escape is the back key)
  pause | resume        the app goes to the background and back
  screen                the active panels and the texts they show
  quit                  close the game
Each command is followed by " + "30 frames.";

		/// <summary>Runs one typed command and the frames after it; returns what to print.</summary>
		public static string Execute(string line)
		{
			string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string result = string.Empty;
			int frames = FramesPerCommand;
			switch (parts[0])
			{
				case "help":
					return Help;
				case "frames":
					frames = int.Parse(parts[1]);
					break;
				case "press":
					Input.PointerPress(new Vector2(float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture)));
					break;
				case "move":
					Input.PointerMove(new Vector2(float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture)));
					break;
				case "release":
					Input.PointerRelease();
					break;
				case "key":
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true));
					break;
				case "pause":
				case "resume":
					Engine.Broadcast("OnApplicationPause", parts[0] == "pause");
					break;
				case "screen":
					return Screen();
				default:
					Engine.Run(() => result = Call(parts[0], parts.Skip(1).ToArray()));
					break;
			}
			Engine.RunFrames(frames);
			return result;
		}

		static string Call(string target, string[] args)
		{
			int dot = target.LastIndexOf('.');
			if (dot <= 0)
				throw new ArgumentException("Unknown command '" + target + "'. Type 'help'.");
			Type type = Host.GameType(target.Substring(0, dot)) ?? throw new ArgumentException("No class " + target.Substring(0, dot));
			string member = target.Substring(dot + 1);
			object instance = Host.Live(type);
			const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
			MethodInfo method = type.GetMethods(flags).Where(m => m.Name == member && Fits(m, args.Length)).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			if (method == null)
			{
				MemberInfo field = (MemberInfo)type.GetField(member, flags) ?? type.GetProperty(member, flags);
				if (field == null)
					throw new ArgumentException(type.Name + " has no method or field " + member);
				object value = field is FieldInfo fi ? fi.GetValue(fi.IsStatic ? null : Need(instance, type)) : ((PropertyInfo)field).GetValue(((PropertyInfo)field).GetGetMethod(true).IsStatic ? null : Need(instance, type));
				return Describe(value);
			}
			ParameterInfo[] ps = method.GetParameters();
			object[] values = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				values[i] = i < args.Length ? Parse(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
			object r = method.Invoke(method.IsStatic ? null : Need(instance, type), values);
			if (r is System.Collections.IEnumerator routine && instance is MonoBehaviour mb)
				mb.StartCoroutine(routine);
			return method.ReturnType == typeof(void) || r is System.Collections.IEnumerator ? "ok" : Describe(r);
		}

		static object Need(object instance, Type type)
		{
			return instance ?? throw new ArgumentException("There is no " + type.Name + " in this scene.");
		}

		static bool Fits(MethodInfo m, int count)
		{
			ParameterInfo[] ps = m.GetParameters();
			return ps.Length >= count && ps.Skip(count).All(p => p.HasDefaultValue);
		}

		static object Parse(string s, Type t)
		{
			if (t == typeof(string))
				return s;
			if (t.IsEnum)
				return Enum.Parse(t, s, true);
			if (t == typeof(bool))
				return bool.Parse(s);
			if (typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject))
			{
				GameObject go = Host.FindObject(s) ?? throw new ArgumentException("No object named " + s);
				return t == typeof(GameObject) ? go : (object)go.GetComponent(t);
			}
			return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
		}

		static string Describe(object value)
		{
			if (value == null)
				return "null";
			if (value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
				return value.ToString();
			if (value is Object o)
				return o ? o.ToString() : "null";
			if (value is System.Collections.IEnumerable items)
				return "[" + string.Join(", ", items.Cast<object>().Select(Describe)) + "]";
			string json = JsonUtility.ToJson(value);
			return json == "{}" || json.Length == 0 ? value.ToString() : json;
		}

		/// <summary>What the player sees: the active objects that show text, by path.</summary>
		public static string Screen()
		{
			var lines = new List<string>();
			foreach (Text t in Object.FindObjectsOfType<Text>())
				if (!string.IsNullOrEmpty(t.text))
					lines.Add(Host.PathOf(t.transform) + ": " + t.text);
			return lines.Count == 0 ? "(no text shown)" : string.Join(Environment.NewLine, lines);
		}
	}
}
