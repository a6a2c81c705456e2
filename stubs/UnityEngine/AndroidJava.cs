// Stand-in for the Unity engine's Java bridge (AndroidJavaObject, AndroidJavaClass): each object records the calls
// made on it, in a log per Java class that the host and tests can read. A Java class that has a stand-in here (a C#
// type whose full name is the Java class name) gets its calls passed to that type's static method of the same name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public static readonly Dictionary<string, List<string>> Calls = new Dictionary<string, List<string>>();
		readonly string m_ClassName;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
			Record("<init>", args);
		}

		void Record(string method, object[] args)
		{
			if (!Calls.TryGetValue(m_ClassName, out List<string> log))
				Calls[m_ClassName] = log = new List<string>();
			log.Add(method + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => a is Array arr ? "[" + string.Join(", ", (object[])arr) + "]" : Convert.ToString(a))) + ")");
		}

		object Invoke(string method, object[] args)
		{
			Record(method, args);
			MethodInfo plugin = typeof(AndroidJavaObject).Assembly.GetType(m_ClassName)?.GetMethod(method, BindingFlags.Public | BindingFlags.Static);
			return plugin?.Invoke(null, args);
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public T GetStatic<T>(string fieldName) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(m_ClassName + "." + fieldName) : default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
