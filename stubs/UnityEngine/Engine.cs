// Stand-in for the Unity engine's player loop: message dispatch, the frame loop, Time, invokes, destruction and
// the main-thread task scheduler. The host (the start, or a test) drives it with Engine.Step / Engine.RunFrames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		/// <summary>
		/// Advances by the frame step in FrameBody, not with wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		/// <summary>
		/// Unity's default fixedDeltaTime is 0.02 seconds, but here it matches the frame step of
		/// 1/30.
		/// </summary>
		public static float fixedDeltaTime = Engine.FrameStep;
		public static float timeScale = 1f;
	}

	public static class Engine
	{
		public const float FrameStep = 1f / 30f;
		public const int DontDestroyScene = -1;
		internal static int CurrentScene;
		internal static float s_LevelLoadTime;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
		static readonly List<Invocation> s_Invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static readonly Queue<Action> s_Posted = new Queue<Action>();
		static readonly MainThreadScheduler s_Scheduler = new MainThreadScheduler();
		static int s_Suspend;
		static string s_ServerStatePath;

		public static event Action Frame;
		public static event Action Resetting;

		/// <summary>Read-only content the stand-in servers answer with (stubs/Server, copied beside the assemblies).</summary>
		public static string ServerContentPath = Path.Combine(AppContext.BaseDirectory, "Server");

		/// <summary>Where stand-in servers keep their state between runs (GAME_SERVER_DIR, else beside the save folder).</summary>
		public static string ServerStatePath
		{
			get
			{
				if (s_ServerStatePath == null)
					s_ServerStatePath = Environment.GetEnvironmentVariable("GAME_SERVER_DIR") ?? Path.Combine(Application.persistentDataPath, "server");
				Directory.CreateDirectory(s_ServerStatePath);
				return s_ServerStatePath;
			}
			set { s_ServerStatePath = value; }
		}

		public static bool QuitRequested { get; internal set; }
		public static readonly List<string> OpenedUrls = new List<string>();

		public static void Post(Action action) { lock (s_Posted) s_Posted.Enqueue(action); }

		/// <summary>Clears the world and every stand-in's state; the next run starts as a fresh process would.</summary>
		public static void Reset(string persistentDataPath, string serverStatePath)
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components)
					c.m_Destroyed = true;
			}
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			lock (s_Posted) s_Posted.Clear();
			Time.timeScale = 1f;
			Time.time = Time.unscaledTime = Time.realtimeSinceStartup = 0f;
			Time.frameCount = 0;
			CurrentScene = 0;
			QuitRequested = false;
			OpenedUrls.Clear();
			Application.s_PersistentDataPath = persistentDataPath;
			s_ServerStatePath = serverStatePath;
			PlayerPrefs.Reload();
			Input.Reset();
			SceneManagement.SceneManager.ResetLoaded();
			Resetting?.Invoke();
		}

		// ---- registration and lifecycle ----

		internal static void Register(GameObject go) { s_Objects.Add(go); }
		internal static void Register(Component c)
		{
			if (c is Behaviour b)
				s_Behaviours.Add(b);
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			return s_Objects.Where(g => !g.m_Destroyed && !g.IsAsset);
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			if (type == typeof(GameObject))
				return LiveObjects().Where(g => g.activeInHierarchy).Cast<Object>();
			return LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components)
				.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.m_Enabled)).Cast<Object>().ToList();
		}

		/// <summary>Makes an object a prefab asset: outside every scene, sent no messages, kept across loads, cloned by Instantiate.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.m_IsAsset = true;
			return go;
		}

		/// <summary>Holds back Awake/OnEnable while a scene or a clone is being put together.</summary>
		public static void Suspend() { s_Suspend++; }
		public static void Resume(IEnumerable<GameObject> created)
		{
			s_Suspend--;
			if (s_Suspend == 0)
				foreach (GameObject go in created.ToList())
					foreach (Component c in go.m_Components.ToArray())
						Refresh(c);
		}

		internal static void RefreshTree(GameObject go)
		{
			bool active = go.activeInHierarchy;
			if (active)
			{
				foreach (Component c in go.m_Components.ToArray())
					Refresh(c);
				foreach (Transform t in go.m_Transform.m_Children.ToArray())
					RefreshTree(t.m_GameObject);
			}
			else
			{
				foreach (Transform t in go.m_Transform.m_Children.ToArray())
					RefreshTree(t.m_GameObject);
				foreach (Component c in go.m_Components.ToArray())
					Refresh(c);
			}
		}

		internal static void Refresh(Component c)
		{
			if (!(c is Behaviour b) || s_Suspend > 0 || c.m_Destroyed || c.m_GameObject.IsAsset)
				return;
			bool active = c.m_GameObject.activeInHierarchy;
			if (active && !b.m_Awoken)
			{
				b.m_Awoken = true;
				Message(b, "Awake");
				if (b.m_Destroyed)
					return;
			}
			active = c.m_GameObject.activeInHierarchy;
			if (active && b.m_Enabled && !b.m_OnEnabled)
			{
				b.m_OnEnabled = true;
				Message(b, "OnEnable");
			}
			else if ((!active || !b.m_Enabled) && b.m_OnEnabled)
			{
				b.m_OnEnabled = false;
				Message(b, "OnDisable");
				if (!active && b is MonoBehaviour m)
					m.StopAllCoroutines();
			}
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			// Destroying a Transform takes down its whole object here, where Unity refuses to
			// destroy a Transform and logs an error instead.
			if (obj is GameObject go)
			{
				foreach (Transform t in go.m_Transform.m_Children.ToArray())
					DestroyNow(t.m_GameObject);
				foreach (Component c in go.m_Components.ToArray())
					DestroyComponent(c);
				if (go.m_Transform.m_Parent != null)
					go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
				go.m_Transform.m_Destroyed = true;
				go.m_Destroyed = true;
				s_Objects.Remove(go);
			}
			else if (obj is Transform tr)
				DestroyNow(tr.m_GameObject);
			else if (obj is Component comp)
			{
				DestroyComponent(comp);
				comp.m_GameObject.m_Components.Remove(comp);
			}
			else
				obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is Behaviour b)
			{
				if (b.m_OnEnabled)
				{
					b.m_OnEnabled = false;
					Message(b, "OnDisable");
				}
				if (b is MonoBehaviour m)
				{
					m.StopAllCoroutines();
					CancelInvoke(m, null);
				}
				if (b.m_Awoken)
					Message(b, "OnDestroy");
				s_Behaviours.Remove(b);
			}
			if (!(c is Transform))
				c.m_Destroyed = true;
		}

		// ---- messages ----

		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (!s_Methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
				s_Methods[(type, name)] = m;
			}
			return m;
		}

		/// <summary>Calls a message method by name as Unity does (private ones too); a coroutine method is started.</summary>
		public static object Message(Behaviour b, string name, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null)
				return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] call = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				call[i] = i < args.Length ? args[i] : ps[i].HasDefaultValue ? ps[i].DefaultValue : null;
			try
			{
				object r = m.Invoke(b, call);
				if (r is IEnumerator e && m.ReturnType == typeof(IEnumerator) && b is MonoBehaviour mb && name != "StartCoroutine" && IsMessage(name))
					return mb.StartCoroutine(e);
				return r;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}
		static bool IsMessage(string name)
		{
			return name == "Start" || name == "Awake" || name == "OnEnable" || name.StartsWith("OnTrigger") || name.StartsWith("OnCollision");
		}

		internal static string MethodNameOf(IEnumerator routine)
		{
			string n = routine.GetType().Name;
			int a = n.IndexOf('<'), z = n.IndexOf('>');
			return a >= 0 && z > a ? n.Substring(a + 1, z - a - 1) : n;
		}

		// ---- invokes ----

		class Invocation { public MonoBehaviour target; public string method; public float time; public float repeat; }

		internal static void AddInvoke(MonoBehaviour b, string method, float delay, float repeat)
		{
			s_Invokes.Add(new Invocation { target = b, method = method, time = Time.time + delay, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour b, string method)
		{
			s_Invokes.RemoveAll(i => i.target == (object)b && (method == null || i.method == method));
		}

		// ---- the frame ----

		/// <summary>Runs one frame: Start, FixedUpdate, physics, Update, coroutines, Frame, LateUpdate, end of frame.</summary>
		public static void Step()
		{
			Task t = Task.Factory.StartNew(FrameBody, CancellationToken.None, TaskCreationOptions.None, s_Scheduler);
			s_Scheduler.RunPending();
			while (!t.IsCompleted)
				s_Scheduler.RunPending();
			s_Scheduler.RunPending();
			if (t.IsFaulted)
				Debug.LogException(t.Exception.InnerException);
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n && !QuitRequested; i++)
				Step();
		}

		/// <summary>Runs frames until the condition holds or the frame budget is spent; says whether it holds.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !QuitRequested; i++)
			{
				if (condition())
					return true;
				Step();
			}
			return condition();
		}

		/// <summary>Sends a message to every live behaviour, as the player does for OnApplicationPause/Quit.</summary>
		public static void Broadcast(string message, params object[] args)
		{
			Run(() =>
			{
				foreach (Behaviour b in s_Behaviours.ToArray())
					if (!b.m_Destroyed && b.m_Awoken && !b.m_GameObject.IsAsset)
						Message(b, message, args);
			});
		}

		/// <summary>Runs host code on the main loop, so that its task continuations land there too.</summary>
		public static void Run(Action action)
		{
			Task t = Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, s_Scheduler);
			while (!t.IsCompleted)
				s_Scheduler.RunPending();
			if (t.IsFaulted)
				throw t.Exception.InnerException;
		}

		static void FrameBody()
		{
			// Every frame lasts exactly 1/30 of a second times timeScale, so Time values depend
			// only on the frame count and the scale. Unity measures the real time between frames.
			float dt = FrameStep * Time.timeScale;
			Time.frameCount++;
			Time.deltaTime = dt;
			Time.unscaledDeltaTime = FrameStep;
			Time.time += dt;
			Time.unscaledTime += FrameStep;
			Time.realtimeSinceStartup += FrameStep;

			RunPosted();
			for (int pass = 0; pass < 4; pass++)
			{
				List<Behaviour> pending = s_Behaviours.Where(b => b.m_OnEnabled && !b.m_Started && b is MonoBehaviour).ToList();
				if (pending.Count == 0)
					break;
				foreach (Behaviour b in pending)
					if (b.m_OnEnabled && !b.m_Started && !Dying(b))
					{
						b.m_Started = true;
						Message(b, "Start");
					}
			}
			// FixedUpdate and the physics step run exactly once a frame with the scaled frame
			// time, and not at all at time scale zero. Unity runs them as many times as whole
			// fixed steps fit into the elapsed time, which may be zero or several.
			if (Time.timeScale > 0f)
			{
				ForEachEnabled("FixedUpdate");
				Physics2D.Simulate(dt);
			}
			Input.BeginFrame();
			ForEachEnabled("Update");
			StepCoroutines(false);
			RunInvokes();
			Frame?.Invoke();
			ForEachEnabled("LateUpdate");
			StepCoroutines(true);
			RunDestroys();
			Input.EndFrame();
			PlayerPrefs.Flush();
		}

		/// <summary>Destroyed at the end of this frame: such a behaviour is not started.</summary>
		static bool Dying(Behaviour b)
		{
			foreach (KeyValuePair<Object, float> d in s_Destroys)
				if (d.Value <= Time.time && (d.Key == (Object)b || d.Key is GameObject go && b.transform.IsChildOf(go.transform)))
					return true;
			return false;
		}

		static void RunPosted()
		{
			while (true)
			{
				Action a;
				lock (s_Posted)
				{
					if (s_Posted.Count == 0)
						return;
					a = s_Posted.Dequeue();
				}
				try
				{
					a();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		static void ForEachEnabled(string message)
		{
			foreach (Behaviour b in s_Behaviours.ToArray())
				if (b.m_OnEnabled && b.m_Started && !b.m_Destroyed && b is MonoBehaviour)
					Message(b, message);
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Behaviour b in s_Behaviours.ToArray())
				if (b is MonoBehaviour m && m.m_Coroutines.Count > 0 && !m.m_Destroyed)
					foreach (Coroutine c in m.m_Coroutines.ToArray())
						if (c.Ready(endOfFrame))
							c.Step();
		}

		static void RunInvokes()
		{
			foreach (Invocation i in s_Invokes.ToArray())
			{
				if (i.time > Time.time || !s_Invokes.Contains(i))
					continue;
				if (i.target.m_Destroyed)
				{
					s_Invokes.Remove(i);
					continue;
				}
				if (i.repeat > 0f)
					i.time += i.repeat;
				else
					s_Invokes.Remove(i);
				Message(i.target, i.method);
			}
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> d in s_Destroys.ToArray())
				if (d.Value <= Time.time)
				{
					s_Destroys.Remove(d);
					DestroyNow(d.Key);
				}
		}

		internal static IEnumerable<Collider2D> LiveColliders()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && !go.IsAsset && go.activeInHierarchy)
					foreach (Component c in go.m_Components)
						if (c is Collider2D col && col.enabled && !col.m_Destroyed)
							yield return col;
		}

		internal static IEnumerable<Rigidbody2D> LiveBodies()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && !go.IsAsset && go.activeInHierarchy)
					foreach (Component c in go.m_Components)
						if (c is Rigidbody2D body)
							yield return body;
		}

		// ---- scenes ----

		internal static void UnloadScene()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && go.m_Scene != DontDestroyScene && !go.m_IsAsset)
					DestroyNow(go);
			s_Invokes.RemoveAll(i => i.target.m_Destroyed);
			CurrentScene++;
			s_LevelLoadTime = Time.time;
		}

		sealed class MainThreadScheduler : TaskScheduler
		{
			readonly Queue<Task> m_Tasks = new Queue<Task>();
			int m_Thread = -1;

			protected override void QueueTask(Task task) { lock (m_Tasks) m_Tasks.Enqueue(task); }
			protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
			{
				return Thread.CurrentThread.ManagedThreadId == m_Thread && !taskWasPreviouslyQueued && TryExecuteTask(task);
			}
			protected override IEnumerable<Task> GetScheduledTasks() { lock (m_Tasks) return m_Tasks.ToArray(); }
			public override int MaximumConcurrencyLevel { get { return 1; } }

			public void RunPending()
			{
				m_Thread = Thread.CurrentThread.ManagedThreadId;
				while (true)
				{
					Task t;
					lock (m_Tasks)
					{
						if (m_Tasks.Count == 0)
							return;
						t = m_Tasks.Dequeue();
					}
					TryExecuteTask(t);
				}
			}
		}
	}
}
