// Stand-in for DOTween (DG.Tweening): tweens, sequences and their runner on the engine's frame loop, eased linearly.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate void TweenCallback<in T>(T value);

	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Ignore, Full3D, TopDown2D }

	public abstract class Tween
	{
		// Frame times summed in float fall a hair short of the duration; this much short counts as the end.
		const float Epsilon = 1e-4f;

		public object target;
		internal UnityEngine.Object owner;
		internal float duration, delay, elapsedDelay, elapsed;
		internal int loops = 1, completedLoops;
		internal bool independentUpdate, started, finished, killed, nested;
		internal TweenCallback onComplete, onPlay;
		internal TweenCallback<int> onWaypointChange;

		internal abstract void Startup();
		internal abstract void Goto(float position);
		internal abstract void Rewind();

		internal virtual bool TargetDestroyed()
		{
			return IsDestroyed(owner) || IsDestroyed(target as UnityEngine.Object);
		}

		static bool IsDestroyed(UnityEngine.Object o)
		{
			return !ReferenceEquals(o, null) && o == null;
		}

		// Moves to `time` seconds after the delay, across loops; true once the last loop has ended.
		internal bool SetTime(float time)
		{
			if (!started)
			{
				started = true;
				Startup();
				onPlay?.Invoke();
			}
			while (true)
			{
				float inLoop = time - completedLoops * duration;
				if (inLoop < duration - Epsilon)
				{
					Goto(inLoop);
					return false;
				}
				Goto(duration);
				completedLoops++;
				if (loops >= 0 && completedLoops >= loops)
				{
					finished = true;
					onComplete?.Invoke();
					return true;
				}
				Rewind();
				if (duration <= 0f)
					return false;
			}
		}

		// One frame for a tween the runner owns; false when it is done or killed.
		internal bool Step(float dt)
		{
			if (killed || finished || nested)
				return false;
			if (TargetDestroyed())
			{
				killed = true;
				return false;
			}
			if (elapsedDelay < delay)
			{
				elapsedDelay += dt;
				if (elapsedDelay < delay)
					return true;
				dt = elapsedDelay - delay;
			}
			elapsed += dt;
			return !SetTime(elapsed);
		}

		internal void ResetLoops()
		{
			completedLoops = 0;
			finished = false;
		}
	}

	public class Tweener : Tween
	{
		readonly Func<Tweener, Action<float>> m_Setup;
		Action<float> m_Apply;
		internal float lookAhead = -1f;

		internal Tweener(UnityEngine.Object owner, float duration, Func<Tweener, Action<float>> setup)
		{
			this.owner = owner;
			target = owner;
			this.duration = duration < 0f ? 0f : duration;
			m_Setup = setup;
			TweenRunner.Add(this);
		}

		internal override void Startup()
		{
			m_Apply = m_Setup(this);
		}

		internal override void Goto(float position)
		{
			// The linear fraction goes to the setter with no easing curve, so motion differs from
			// DOTween, whose default ease is OutQuad.
			m_Apply(duration > 0f ? position / duration : 1f);
		}

		internal override void Rewind()
		{
			if (m_Apply != null)
				m_Apply(0f);
		}
	}

	public sealed class Sequence : Tween
	{
		readonly List<Tween> m_Children = new List<Tween>();
		readonly List<float> m_Starts = new List<float>();

		internal Sequence()
		{
			TweenRunner.Add(this);
		}

		internal void AppendTween(Tween t)
		{
			if (t == null || t.nested)
				return;
			t.nested = true;
			t.delay = t.elapsedDelay = 0f;
			if (t.loops < 0)
				t.loops = 1;
			m_Starts.Add(duration);
			m_Children.Add(t);
			duration += t.duration * t.loops;
		}

		internal override bool TargetDestroyed()
		{
			if (base.TargetDestroyed())
				return true;
			foreach (var c in m_Children)
			{
				if (c.TargetDestroyed())
					return true;
			}
			return false;
		}

		internal override void Startup()
		{
		}

		internal override void Goto(float position)
		{
			for (int i = 0; i < m_Children.Count; i++)
			{
				if (position < m_Starts[i])
					break;
				var c = m_Children[i];
				if (!c.finished)
					c.SetTime(position - m_Starts[i]);
			}
		}

		internal override void Rewind()
		{
			for (int i = m_Children.Count - 1; i >= 0; i--)
			{
				var c = m_Children[i];
				if (!c.started)
					continue;
				c.ResetLoops();
				c.Rewind();
			}
		}
	}

	public static class DOTween
	{
		public static Sequence Sequence()
		{
			return new Sequence();
		}
	}

	static class TweenRunner
	{
		static readonly List<Tween> s_Tweens = new List<Tween>();

		internal static void Add(Tween t)
		{
			Engine.Frame -= Tick;
			Engine.Frame += Tick;
			Engine.Resetting -= Clear;
			Engine.Resetting += Clear;
			s_Tweens.Add(t);
		}

		static void Clear()
		{
			foreach (var t in s_Tweens)
				t.killed = true;
			s_Tweens.Clear();
		}

		static void Tick()
		{
			if (s_Tweens.Count == 0)
				return;
			var now = s_Tweens.ToArray();
			foreach (var t in now)
			{
				bool alive;
				try
				{
					alive = t.Step(t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
				}
				catch (Exception e)
				{
					Debug.LogError("DOTween: a tween was killed by an exception: " + e);
					t.killed = true;
					alive = false;
				}
				if (!alive)
					s_Tweens.Remove(t);
			}
		}
	}
}
