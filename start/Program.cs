/*
 * Drives the game from the console. Main boots the host, then reads one command per line and
 * passes it to Execute. Execute either feeds pointer, key or pause input, or sends a Class.Member
 * or Object.Member target to Call, which resolves it through reflection. It then runs a number of
 * frames so the game reacts before the result is printed. Calls and text entry run inside
 * Engine.Run. Parse converts each typed argument for its parameter, and Describe renders results;
 * help and screen return at once without advancing frames.
 */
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
		/// <summary>
		/// The number of frames Execute runs after each command except help and screen; frames N
		/// replaces it for that one command only.
		/// </summary>
		public static int FramesPerCommand = 30;

		public static int Main(string[] args)
		{
			Host.SeedPlayers();
			Host.Boot();
			Console.WriteLine(Host.InMainMenu() ? "Main menu shown. Type 'help' for commands." : "The main menu did not show.");
			string line;
			// The loop ends when the game itself asks to quit or when ReadLine returns null at end
			// of input, so a piped script ends the session when it runs out.
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				// Blank lines and lines starting with # are skipped, so a command script can carry
				// notes.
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
					// Method.Invoke wraps whatever the game method threw in a
					// TargetInvocationException, so the inner exception holds the real message; a
					// missing argument shows up here as an index error from Execute.
					Console.WriteLine("Error: " + (e is TargetInvocationException t ? t.InnerException : e).Message);
				}
			}
			// This is reached on end of input without a quit command, so the game still gets its
			// quit call before Main returns 0.
			if (!Engine.QuitRequested)
				Engine.Run(Application.Quit);
			return 0;
		}

		public const string Help = @"Commands:
  Class.Method [args]   call a method on the live instance of a game class, as a button or animation event does
  Object.Method [args]  the same on the object of that name (one of several alike; name#2 is the third of that name)
  Class.field           show a field or property of the live instance (or a static one)
  frames N              run N frames (one frame is 1/30 s)
  press X Y | move X Y | release   the pointer, in screen pixels (720 x 1280)
  key Escape            press a key (Escape is the back key)
  text NAME words       type words into the input field on the object named NAME
  pause | resume        the app goes to the background and back
  screen                the active panels and the texts they show
  quit                  close the game
Each command is followed by " + "30 frames.";

		/// <summary>Runs one typed command and the frames after it; returns what to print.</summary>
		public static string Execute(string line)
		{
			// Repeated spaces collapse, so parts holds only words; Main never passes an empty
			// line, so parts[0] exists.
			string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string result = string.Empty;
			int frames = FramesPerCommand;
			switch (parts[0])
			{
				case "help":
					return Help;
				case "frames":
					// frames 90 runs 90 frames instead of 30 and returns an empty result; a
					// missing count throws on parts[1].
					frames = int.Parse(parts[1]);
					break;
				case "press":
					// Coordinates parse with the invariant culture, so 360.5 reads its decimal
					// point the same way whatever the machine's locale.
					Input.PointerPress(new Vector2(float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture)));
					break;
				case "move":
					Input.PointerMove(new Vector2(float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture)));
					break;
				case "release":
					Input.PointerRelease();
					break;
				case "key":
					// Key names match ignoring case, so escape and Escape both give
					// KeyCode.Escape.
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true));
					break;
				case "pause":
				case "resume":
					// Both words send the same message: true for pause, false for resume.
					Engine.Broadcast("OnApplicationPause", parts[0] == "pause");
					break;
				case "screen":
					// This returns before RunFrames, so looking at the screen does not advance the
					// game.
					return Screen();
				case "text":
					// The words after the name are rejoined with single spaces, so extra spacing
					// typed between them is lost.
					Engine.Run(() => TypeText(parts[1], string.Join(" ", parts.Skip(2))));
					break;
				default:
					// result is set inside the Engine.Run callback and read only after the frames
					// have run.
					Engine.Run(() => result = Call(parts[0], parts.Skip(1).ToArray()));
					break;
			}
			Engine.RunFrames(frames);
			return result;
		}

		static string Call(string target, string[] args)
		{
			// Splitting at the last dot lets the part before it contain dots; a target with no
			// dot, or with a leading one, is not a call.
			int dot = target.LastIndexOf('.');
			if (dot <= 0)
				throw new ArgumentException("Unknown command '" + target + "'. Type 'help'.");
			string member = target.Substring(dot + 1);
			BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
			// An object's name in place of the class picks that object's component (one of several alike), else the object.
			GameObject named = Host.GameType(target.Substring(0, dot)) == null ? Named(target.Substring(0, dot)) : null;
			// This takes the first MonoBehaviour on the named object that has a member of that
			// name. If none has it, the member is looked up on GameObject itself, so
			// panel.SetActive false reaches the object.
			MonoBehaviour own = named ? named.GetComponents<MonoBehaviour>().FirstOrDefault(c => c.GetType().GetMember(member, flags).Length > 0) : null;
			Type type = own ? own.GetType() : named ? typeof(GameObject) : Host.GameType(target.Substring(0, dot)) ?? throw new ArgumentException("No class " + target.Substring(0, dot));
			// For a class name, the instance is whatever Host.Live finds. It may be null, which
			// only matters once an instance member is used, through Need.
			object instance = own ? own : named ? named : Host.Live(type);
			// Past the game's own classes only public members are typed: the stand-ins' test switches stay out of reach.
			if (type.Assembly != typeof(MainMenu).Assembly)
				flags &= ~BindingFlags.NonPublic;
			// Among overloads that accept the typed argument count, the one with the fewest
			// parameters wins: with M(int) and M(int, bool = false), one typed argument picks
			// M(int).
			MethodInfo method = type.GetMethods(flags).Where(m => m.Name == member && Fits(m, args.Length)).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			if (method == null)
			{
				// With no matching method, a field is looked up before a property; static ones are
				// read without an instance.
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
			// Invoking a coroutine method only builds its iterator, so the iterator is started on
			// the instance and reported as ok.
			if (r is System.Collections.IEnumerator routine && instance is MonoBehaviour mb)
				mb.StartCoroutine(routine);
			return method.ReturnType == typeof(void) || r is System.Collections.IEnumerator ? "ok" : Describe(r);
		}

		/// <summary>The player types into an input field and leaves it.</summary>
		static void TypeText(string name, string words)
		{
			InputField field = (Host.FindObject(name) ?? throw new ArgumentException("No object named " + name)).GetComponent<InputField>()
				?? throw new ArgumentException(name + " is not an input field");
			field.text = words;
			// onEndEdit is raised by hand with the new text, as when the player finishes editing.
			field.onEndEdit.Invoke(field.text);
		}

		/// <summary>An object by name; "name#2" is the third object of that name.</summary>
		static GameObject Named(string name)
		{
			int hash = name.LastIndexOf('#');
			// Counting is zero-based over every object of that name that
			// Resources.FindObjectsOfTypeAll returns. An index past the end gives null, and a
			// non-number after # throws.
			return hash < 0 ? Host.FindObject(name) : Resources.FindObjectsOfTypeAll<GameObject>().Where(g => g.name == name.Substring(0, hash)).ElementAtOrDefault(int.Parse(name.Substring(hash + 1)));
		}

		static object Need(object instance, Type type)
		{
			return instance ?? throw new ArgumentException("There is no " + type.Name + " in this scene.");
		}

		static bool Fits(MethodInfo m, int count)
		{
			ParameterInfo[] ps = m.GetParameters();
			// Two typed arguments fit M(a, b) and M(a, b, c = 1), but not M(a) or M(a, b, c).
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
			// An object or component argument is typed as an object name, and name#N is allowed; a
			// component type the object lacks gives null from GetComponent.
			if (typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject))
			{
				GameObject go = Named(s) ?? throw new ArgumentException("No object named " + s);
				return t == typeof(GameObject) ? go : (object)go.GetComponent(t);
			}
			// Anything else goes through Convert with the invariant culture, so 0.5 becomes a
			// float or double the same way everywhere.
			return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
		}

		static string Describe(object value)
		{
			if (value == null)
				return "null";
			if (value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
				return value.ToString();
			// A destroyed engine object tests false, so it prints as null instead of going through
			// ToString.
			if (value is Object o)
				return o ? o.ToString() : "null";
			// Strings were handled above, so only real collections reach here, and each element is
			// described in turn.
			if (value is System.Collections.IEnumerable items)
				return "[" + string.Join(", ", items.Cast<object>().Select(Describe)) + "]";
			string json = JsonUtility.ToJson(value);
			// JsonUtility gives {} for a value it cannot serialize; ToString is used then.
			return json == "{}" || json.Length == 0 ? value.ToString() : json;
		}

		/// <summary>What the player sees: the active objects that show text, by path.</summary>
		public static string Screen()
		{
			var lines = new List<string>();
			// Text components with an empty string are left out; each line is the object's path
			// followed by its text.
			foreach (Text t in Object.FindObjectsOfType<Text>())
				if (!string.IsNullOrEmpty(t.text))
					lines.Add(Host.PathOf(t.transform) + ": " + t.text);
			return lines.Count == 0 ? "(no text shown)" : string.Join(Environment.NewLine, lines);
		}
	}
}
