using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Start;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Each test starts as a fresh install would: empty save and server folders, the world cleared, and the game's
	/// static fields back to the values they had when the program started.
	/// </summary>
	public abstract class GameTest : IDisposable
	{
		static readonly Dictionary<FieldInfo, string> s_Statics = Snapshot();
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

		protected GameTest()
		{
			Fresh();
			Program.FramesPerCommand = 30;
		}

		void Fresh()
		{
			Engine.Reset(Path.Combine(m_Dir, "save"), Path.Combine(m_Dir, "server"));
			foreach (KeyValuePair<FieldInfo, string> s in s_Statics)
				s.Key.SetValue(null, s.Value == null ? null : Newtonsoft.Json.JsonConvert.DeserializeObject(s.Value, s.Key.FieldType));
		}

		/// <summary>Quits the game and starts it again on the same server folder, and the same save folder unless the game is installed afresh.</summary>
		protected void Restart(bool freshInstall = false)
		{
			Engine.Run(Application.Quit);
			if (freshInstall)
				Directory.Delete(Path.Combine(m_Dir, "save"), true);
			Fresh();
			Boot();
		}

		static Dictionary<FieldInfo, string> Snapshot()
		{
			var values = new Dictionary<FieldInfo, string>();
			foreach (Type t in typeof(MainMenu).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
			{
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						object v = f.GetValue(null);
						values[f] = v == null || v is UnityEngine.Object ? null : Newtonsoft.Json.JsonConvert.SerializeObject(v);
					}
			}
			return values;
		}

		/// <summary>Starts the game and runs it to the main menu.</summary>
		protected static void Boot()
		{
			Assert.True(Host.Boot(), "the main menu did not show");
		}

		/// <summary>Types a command at the start, as a player would.</summary>
		protected static string Type(string line)
		{
			return Program.Execute(line);
		}

		/// <summary>Types a command while the device's language and region are the named culture's.</summary>
		protected static void TypeInCulture(string culture, string line)
		{
			CultureInfo current = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo(culture);
			try
			{
				Type(line);
			}
			finally
			{
				CultureInfo.CurrentCulture = current;
			}
		}

		public void Dispose()
		{
			try { Directory.Delete(m_Dir, true); } catch (IOException) { }
		}
	}
}
