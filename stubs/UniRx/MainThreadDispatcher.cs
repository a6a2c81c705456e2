// Stand-in for UniRx: main-thread micro-coroutines stepped once per frame on the engine loop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	public static class MainThreadDispatcher
	{
		static readonly List<IEnumerator> s_Routines = new List<IEnumerator>();

		// The routine takes its first step on the next frame and one more on each frame after that;
		// whatever it yields counts as "wait one frame".
		public static void StartUpdateMicroCoroutine(IEnumerator routine)
		{
			if (routine == null)
				return;
			Engine.Frame -= Tick;
			Engine.Frame += Tick;
			Engine.Resetting -= Clear;
			Engine.Resetting += Clear;
			s_Routines.Add(routine);
		}

		static void Clear()
		{
			s_Routines.Clear();
		}

		static void Tick()
		{
			if (s_Routines.Count == 0)
				return;
			var now = s_Routines.ToArray();
			foreach (var routine in now)
			{
				bool alive;
				try
				{
					alive = routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogError("MainThreadDispatcher: micro coroutine failed: " + e);
					alive = false;
				}
				if (!alive)
					s_Routines.Remove(routine);
			}
		}
	}
}
