// Stand-in for DOTween (DG.Tweening): the shortcut and settings extension methods the game calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, duration, tw =>
			{
				var from = target.localScale;
				return t => target.localScale = TweenMath.Lerp(from, endValue, t);
			});
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, duration, tw =>
			{
				float from = target.position.x;
				return t =>
				{
					var p = target.position;
					p.x = from + (endValue - from) * t;
					target.position = p;
				};
			});
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, duration, tw =>
			{
				var from = target.localPosition;
				return t => target.localPosition = TweenMath.Lerp(from, endValue, t);
			});
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, duration, tw =>
			{
				float from = target.localPosition.y;
				return t =>
				{
					var p = target.localPosition;
					p.y = from + (endValue - from) * t;
					target.localPosition = p;
				};
			});
		}

		// The scale wobbles around its start value and is back on it at the end.
		public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
		{
			return new Tweener(target, duration, tw =>
			{
				var from = target.localScale;
				return t =>
				{
					if (t >= 1f)
					{
						target.localScale = from;
						return;
					}
					// `randomness` is never read, and all three axes move by the same amount along
					// one sine wave. DOTween instead shakes each axis in random directions shaped
					// by `randomness`.
					float amp = strength * (fadeOut ? 1f - t : 1f) * MathF.Sin(2f * MathF.PI * vibrato * t);
					target.localScale = new Vector3(from.x + amp, from.y + amp, from.z + amp);
				};
			});
		}

		// The local rotation swings towards `punch` and settles back on its start value.
		public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			return new Tweener(target, duration, tw =>
			{
				var from = target.localEulerAngles;
				return t =>
				{
					if (t >= 1f)
					{
						target.localEulerAngles = from;
						return;
					}
					// `elasticity` is not read here. In DOTween it sets how far the rotation
					// swings back past its start value as the punch settles.
					float k = (1f - t) * MathF.Sin(2f * MathF.PI * Math.Max(vibrato, 1) * t);
					target.localEulerAngles = new Vector3(from.x + punch.x * k, from.y + punch.y * k, from.z + punch.z * k);
				};
			});
		}

		// World-space path from the current position through the waypoints; OnWaypointChange gets 0 for the
		// start position and i for waypoints[i - 1].
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
		{
			return new Tweener(target, duration, tw =>
			{
				var points = new Vector3[path.Length + 1];
				points[0] = target.position;
				Array.Copy(path, 0, points, 1, path.Length);
				var curve = new TweenPath(points, pathType == PathType.CatmullRom);
				int lastWaypoint = -1;
				return t =>
				{
					if (t <= 0f)
						lastWaypoint = -1;
					target.position = curve.Evaluate(t);
					// For both Full3D and TopDown2D, only the Z angle is set, from the XY
					// direction of the path. In DOTween, Full3D turns the whole transform to look
					// along the path.
					if (tw.lookAhead >= 0f && pathMode != PathMode.Ignore)
					{
						float la = MathF.Max(tw.lookAhead, 0.0001f);
						float start = MathF.Max(0f, MathF.Min(t, 1f - la));
						var here = curve.Evaluate(start);
						var ahead = curve.Evaluate(MathF.Min(1f, start + la));
						float dx = ahead.x - here.x, dy = ahead.y - here.y;
						if (dx * dx + dy * dy > 1e-12f)
							target.rotation = Quaternion.Euler(0f, 0f, MathF.Atan2(dy, dx) * 180f / MathF.PI);
					}
					int reached = curve.WaypointAt(t);
					while (lastWaypoint < reached)
					{
						lastWaypoint++;
						tw.onWaypointChange?.Invoke(lastWaypoint);
					}
				};
			});
		}

		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return Fade(target, () => target.color, c => target.color = c, endValue, duration);
		}

		public static Tweener DOFade(this RawImage target, float endValue, float duration)
		{
			return Fade(target, () => target.color, c => target.color = c, endValue, duration);
		}

		static Tweener Fade(UnityEngine.Object target, Func<Color> get, Action<Color> set, float endValue, float duration)
		{
			return new Tweener(target, duration, tw =>
			{
				float from = get().a;
				return t =>
				{
					Color c = get();
					c.a = from + (endValue - from) * t;
					set(c);
				};
			});
		}

		public static Tweener DOColor(this Image target, Color endValue, float duration)
		{
			return new Tweener(target, duration, tw =>
			{
				var from = target.color;
				return t => target.color = new Color(
					from.r + (endValue.r - from.r) * t,
					from.g + (endValue.g - from.g) * t,
					from.b + (endValue.b - from.b) * t,
					from.a + (endValue.a - from.a) * t);
			});
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
				t.onComplete = action;
			return t;
		}

		public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
				t.onPlay = action;
			return t;
		}

		public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween
		{
			if (t != null)
				t.onWaypointChange = action;
			return t;
		}

		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			if (t != null)
				t.independentUpdate = isIndependentUpdate;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null && !t.nested && !t.started)
				t.delay = delay < 0f ? 0f : delay;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			if (t != null && !t.nested && !t.started)
				t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
			return t;
		}

		public static T SetTarget<T>(this T t, object target) where T : Tween
		{
			if (t != null)
				t.target = target;
			return t;
		}

		public static Tweener SetLookAt(this Tweener t, float lookAhead, Vector3? forwardDirection = null, Vector3? up = null)
		{
			// `forwardDirection` and `up` are ignored here, unlike DOTween, which uses them to
			// orient the target along the path.
			if (t != null)
				t.lookAhead = lookAhead < 0f ? 0f : lookAhead;
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			if (s != null && !s.started)
				s.AppendTween(t);
			return s;
		}

		public static T Play<T>(this T t) where T : Tween
		{
			return t;
		}
	}

	static class TweenMath
	{
		internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	// A path through points at constant speed along the chords, straight or Catmull-Rom.
	sealed class TweenPath
	{
		readonly Vector3[] m_Points;
		readonly float[] m_At;
		readonly bool m_Curved;

		internal TweenPath(Vector3[] points, bool curved)
		{
			m_Points = points;
			m_Curved = curved;
			m_At = new float[points.Length];
			float total = 0f;
			for (int i = 1; i < points.Length; i++)
			{
				total += Distance(points[i - 1], points[i]);
				m_At[i] = total;
			}
			for (int i = 1; i < points.Length; i++)
				m_At[i] = total > 0f ? m_At[i] / total : (float)i / (points.Length - 1);
		}

		static float Distance(Vector3 a, Vector3 b)
		{
			float dx = b.x - a.x, dy = b.y - a.y, dz = b.z - a.z;
			return MathF.Sqrt(dx * dx + dy * dy + dz * dz);
		}

		internal int WaypointAt(float t)
		{
			int k = 0;
			for (int i = 1; i < m_At.Length; i++)
			{
				if (t >= m_At[i])
					k = i;
			}
			return k;
		}

		internal Vector3 Evaluate(float t)
		{
			int n = m_Points.Length;
			if (n == 1 || t <= 0f)
				return m_Points[0];
			if (t >= 1f)
				return m_Points[n - 1];
			int seg = 0;
			while (seg < n - 2 && t > m_At[seg + 1])
				seg++;
			float len = m_At[seg + 1] - m_At[seg];
			float u = len > 0f ? (t - m_At[seg]) / len : 1f;
			var p1 = m_Points[seg];
			var p2 = m_Points[seg + 1];
			if (!m_Curved)
				return TweenMath.Lerp(p1, p2, u);
			var p0 = seg > 0 ? m_Points[seg - 1] : p1;
			var p3 = seg + 2 < n ? m_Points[seg + 2] : p2;
			return new Vector3(CatmullRom(p0.x, p1.x, p2.x, p3.x, u), CatmullRom(p0.y, p1.y, p2.y, p3.y, u), CatmullRom(p0.z, p1.z, p2.z, p3.z, u));
		}

		static float CatmullRom(float p0, float p1, float p2, float p3, float u)
		{
			float u2 = u * u, u3 = u2 * u;
			return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
		}
	}
}
