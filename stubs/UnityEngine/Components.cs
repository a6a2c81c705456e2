// Stand-in for the Unity engine's built-in components: renderers, camera, audio, particles and the Animator.
// They keep the state they are given and draw or play nothing; the Animator records what it is told, and a clip the scene
// gives it leaves its object as the clip ends.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public string sortingLayerName = "Default";
		public int sortingOrder;
		/// <summary>
		/// The size is the object's lossy scale centred on its position, not the extent of what is
		/// drawn, as in Unity.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TrailRenderer : Renderer
	{
		public void Clear() { }
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		[NonSerialized] bool m_Playing, m_Paused;
		public bool isPaused { get { return m_Paused; } }
		public void Play() { m_Playing = true; m_Paused = false; }
		public void Play(bool withChildren) { Play(); }
		public void Stop() { m_Playing = false; m_Paused = false; }
		public void Stop(bool withChildren) { Stop(); }
		/// <summary>
		/// Only pauses, where Unity first advances the particles by t and then pauses.
		/// </summary>
		public void Simulate(float t, bool withChildren, bool restart) { m_Paused = true; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.FindObjects(typeof(Camera)))
					if (((Camera)o).CompareTag("MainCamera"))
						return (Camera)o;
				return null;
			}
		}
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }
		public int pixelWidth { get { return Mathf.RoundToInt(Screen.width * rect.width); } }
		public int pixelHeight { get { return Mathf.RoundToInt(Screen.height * rect.height); } }

		/// <summary>
		/// Treats the camera as orthographic and ignores its rotation, where Unity also handles
		/// perspective projection and rotation.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = orthographicSize, w = h * aspect;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / pixelWidth * 2f - 1f) * w, c.y + (p.y / pixelHeight * 2f - 1f) * h, c.z + p.z);
		}
		public void Render() { }
	}

	public class AudioSource : Behaviour
	{
		[NonSerialized] bool m_Playing;
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get { return m_Playing && isActiveAndEnabled; } }
		public void Play() { m_Playing = clip != null; }
		public void Stop() { m_Playing = false; }
		public void Pause() { m_Playing = false; }
		public void UnPause() { m_Playing = clip != null; }
		public void PlayOneShot(AudioClip c) { }
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		public float length;
		public bool IsName(string name) { return m_Name == name; }
	}

	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
		[NonSerialized] public readonly List<string> Calls = new List<string>();
		[NonSerialized] string m_State = string.Empty;
		/// <summary>What each clip leaves its object as when it has played, by state; the entry state plays on enable.</summary>
		[NonSerialized] public readonly Dictionary<string, Action> Clips = new Dictionary<string, Action>();
		[NonSerialized] public string EntryState;

		void Record(string call) { Calls.Add(call); }

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		/// <summary>
		/// Switches at once and runs the clip's end action straight away, ignoring layer and
		/// normalizedTime. Unity plays the state over time.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			m_State = stateName;
			Record("Play " + stateName);
			if (Clips.TryGetValue(stateName, out Action end))
				end();
		}
		void OnEnable() { if (EntryState != null) Play(EntryState); }
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public void SetTrigger(string name) { m_Parameters[name] = true; Record("SetTrigger " + name); }
		public void SetBool(string name, bool value) { m_Parameters[name] = value; Record("SetBool " + name + " " + value); }
		public void SetInteger(string name, int value) { m_Parameters[name] = value; Record("SetInteger " + name + " " + value); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_Name = m_State, length = 1f }; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}
}
