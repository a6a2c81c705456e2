// Stand-in for the Unity engine's built-in components: renderers, camera, audio, particles and the Animator.
// They keep the state they are given and draw or play nothing; the Animator records what it is told.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public Material sharedMaterial;
		public Material[] materials = new Material[0];
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public int sortingLayerID;
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
		public bool flipY;
	}

	public class TrailRenderer : Renderer
	{
		public float time = 1f;
		public void Clear() { }
	}

	public class LineRenderer : Renderer { }
	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public int fontSize;
		public float characterSize = 1f;
	}

	public class ParticleSystem : Component
	{
		[NonSerialized] bool m_Playing;
		public bool isPlaying { get { return m_Playing && gameObject.activeInHierarchy; } }
		public bool isStopped { get { return !isPlaying; } }
		public bool playOnAwake = true;
		public float duration = 1f;
		public float startLifetime = 1f;
		public Color startColor = Color.white;
		public float startSize = 1f;
		public float playbackSpeed = 1f;
		public bool loop;
		public void Play() { m_Playing = true; }
		public void Play(bool withChildren) { Play(); }
		public void Stop() { m_Playing = false; }
		public void Stop(bool withChildren) { Stop(); }
		public void Pause() { m_Playing = false; }
		public void Clear() { }
		public void Simulate(float t, bool withChildren, bool restart) { }
		public void Emit(int count) { }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;
		public float fieldOfView = 60f;
		public Color backgroundColor = Color.black;
		public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public int cullingMask = -1;
		public float depth;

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

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = orthographicSize, w = h * aspect;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / pixelWidth * 2f - 1f) * w, c.y + (p.y / pixelHeight * 2f - 1f) * h, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float h = orthographicSize, w = h * aspect;
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / w + 1f) / 2f * pixelWidth, ((p.y - c.y) / h + 1f) / 2f * pixelHeight, p.z - c.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z)); }
		public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
		public void Render() { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		[NonSerialized] bool m_Playing;
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float time;
		public bool isPlaying { get { return m_Playing && isActiveAndEnabled; } }
		public void Play() { m_Playing = clip != null; }
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); }
		public void Stop() { m_Playing = false; }
		public void Pause() { m_Playing = false; }
		public void UnPause() { m_Playing = clip != null; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
	}

	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
	public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

	public class RuntimeAnimatorController : Object { }

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		public float normalizedTime;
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
		public float speed = 1f;
		public AnimatorUpdateMode updateMode;
		public AnimatorCullingMode cullingMode;
		public RuntimeAnimatorController runtimeAnimatorController;
		public bool applyRootMotion;

		public string CurrentState { get { return m_State; } }
		void Record(string call) { Calls.Add(call); }

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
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
		public void ResetTrigger(string name) { m_Parameters[name] = false; Record("ResetTrigger " + name); }
		public void SetBool(string name, bool value) { m_Parameters[name] = value; Record("SetBool " + name + " " + value); }
		public void SetInteger(string name, int value) { m_Parameters[name] = value; Record("SetInteger " + name + " " + value); }
		public void SetFloat(string name, float value) { m_Parameters[name] = value; Record("SetFloat " + name + " " + value); }
		public bool GetBool(string name) { return m_Parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public int GetInteger(string name) { return m_Parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
		public float GetFloat(string name) { return m_Parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_Name = m_State, length = 1f }; }
		public void Rebind() { m_Parameters.Clear(); }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get { return false; } }
		public bool Play() { return true; }
		public bool Play(string animation) { return true; }
		public void Stop() { }
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public Camera worldCamera;
		public int sortingOrder;
		public bool overrideSorting;
		public string sortingLayerName = "Default";
		public float scaleFactor = 1f;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;
	}
}
