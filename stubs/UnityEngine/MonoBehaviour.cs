// Stand-in for the Unity engine's MonoBehaviour, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			m_Coroutines.Add(c);
			c.Step();
			return c;
		}
		/// <summary>
		/// Only the IEnumerator overload exists. Unity can also stop a coroutine by its Coroutine
		/// handle or by its method name.
		/// </summary>
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in m_Coroutines.ToArray()) if (c.m_Root == routine) c.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in m_Coroutines.ToArray()) c.Stop(); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float m_Until;
		public WaitForSecondsRealtime(float time) { m_Until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_Until; } }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return !m_Predicate(); } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Root;
		internal readonly string m_Name;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		object m_Wait;
		float m_WakeTime;
		int m_LastFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Root = routine;
			m_Name = Engine.MethodNameOf(routine);
			m_Stack.Push(routine);
		}

		internal void Stop()
		{
			m_Done = true;
			m_Owner.m_Coroutines.Remove(this);
		}

		internal bool Ready(bool endOfFrame)
		{
			if (m_Done || m_LastFrame == Time.frameCount && !(endOfFrame && m_Wait is WaitForEndOfFrame))
				return false;
			switch (m_Wait)
			{
				case null: return !endOfFrame;
				case WaitForEndOfFrame _: return endOfFrame;
				case WaitForSeconds _: return !endOfFrame && Time.time >= m_WakeTime;
				case Coroutine c: return !endOfFrame && c.m_Done;
				case AsyncOperation op: return !endOfFrame && op.isDone;
				default: return !endOfFrame;
			}
		}

		internal void Step()
		{
			m_LastFrame = Time.frameCount;
			while (!m_Done)
			{
				IEnumerator top = m_Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (!more)
				{
					m_Stack.Pop();
					if (m_Stack.Count == 0)
					{
						Stop();
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					m_Stack.Push(nested);
					continue;
				}
				m_Wait = y;
				if (y is WaitForSeconds w)
					m_WakeTime = Time.time + w.m_Seconds;
				return;
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress jumps straight from 0 to 1. Unity's progress passes through values in between
		/// while the operation runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}
}
