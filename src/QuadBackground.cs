/*
 * Scrolls a road texture on a renderer's material and runs a per-road particle effect on a random
 * timer. On enable it first fits the main orthographic camera to the renderer's width. Init then
 * reads the current road from BattleManager, loads the road, obstacle and gate assets from the
 * "map" asset bundle list, and switches on only the current road's effect objects. Process is not
 * called in this class; it advances the texture offset and cycles the road effect. s_Instance
 * holds the instance that woke most recently.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuadBackground : MonoBehaviour
{
	public static QuadBackground		s_Instance;
	public Renderer						render;
	public ParticleSystem[]				effect;
	public Material						obstacleMain;
	public Material						obstacleRay;
	public Sprite						gate;
	public float						speedMult = 1f;
	public bool							resizeCam = true;
	private float						m_Offset;
	/// <summary>
	/// Material instance whose offset Process scrolls. Init takes it again after LoadTexture has
	/// set the main texture.
	/// </summary>
	private Material					m_Material;
	private RoadEnum					m_CurrentRoad;
	public GameObject					tree;
	/// <summary>
	/// Seconds left in the effect cycle. Process plays the road effect during the last 5 seconds
	/// and starts a new countdown once this drops below zero.
	/// </summary>
	private float						m_CountDowntToEffect = 12f;
	private bool						m_StartEffect;

	private void Awake()
	{
		s_Instance = this;
		render = GetComponent<Renderer>();
		m_Material = render.material;
	}

	private void OnEnable()
	{
		ResizeCamera();
		Init();
	}

	private void LoadTexture()
	{
		List<UnityEngine.Object> listObjectByName = SingletonTemplate<AssetBundleManager>.Instance.GetListObjectByName("map");
		StructRoadObstacle structRoadObstacle = BattleManager.m_Instance.resources.GetRoadObstacle(m_CurrentRoad);
		string textureNameOfRoad = BattleManager.Instance.resources.GetTextureNameOfRoad(m_CurrentRoad);
		string gateName = BattleManager.Instance.resources.GetGateName(m_CurrentRoad);
		// The first two texture names in the road's obstacle data feed the main and ray obstacle
		// materials.
		string text = structRoadObstacle.textureName[0];
		string text2 = structRoadObstacle.textureName[1];
		for (int i = 0; i < listObjectByName.Count; i++)
		{
			if (listObjectByName[i] is Texture2D)
			{
				if (listObjectByName[i].name == textureNameOfRoad)
				{
					render.material.mainTexture = (Texture2D)listObjectByName[i];
				}
				if (listObjectByName[i].name == text)
				{
					obstacleMain.mainTexture = (Texture2D)listObjectByName[i];
				}
				if (listObjectByName[i].name == text2)
				{
					obstacleRay.mainTexture = (Texture2D)listObjectByName[i];
				}
			}
			if (listObjectByName[i].name == gateName && listObjectByName[i] is Sprite)
			{
				gate = (Sprite)listObjectByName[i];
			}
		}
		PoolObjectList listObjectById = PoolManager.Instance.GetListObjectById(PoolObject.RoadObstacle);
		// The road enum's integer value indexes the per-road effect arrays, both here and in Init.
		int num = (int)m_CurrentRoad;
		for (int j = 0; j < listObjectById.amount; j++)
		{
			GameObject gameObject = listObjectById.list[j];
			Obstacle component = gameObject.GetComponent<Obstacle>();
			component.Init(0f);
			GameObject[] array = component.effect;
			foreach (GameObject gameObject2 in array)
			{
				if ((bool)gameObject2)
				{
					gameObject2.gameObject.SetActive(false);
				}
			}
			// Each pooled road obstacle shows only the effect for the current road, and only when
			// its effect array reaches that index.
			if (num < component.effect.Length && (bool) component.effect[num])
			{
				component.effect[num].gameObject.SetActive(true);
			}
		}
	}

	public void Init()
	{
		m_CurrentRoad = BattleManager.Instance.CurrentRoadColor;
		LoadTexture();
		m_Material = render.material;
		m_Offset = 0f;
		m_CountDowntToEffect = Random.Range(12f, 20f);
		m_StartEffect = false;
		if (effect.Length > 0)
		{
			ParticleSystem[] array = effect;
			foreach (ParticleSystem particleSystem in array)
			{
				if ((bool)particleSystem)
				{
					particleSystem.gameObject.SetActive(false);
				}
			}
			if ((bool)effect[(int)m_CurrentRoad])
			{
				effect[(int)m_CurrentRoad].gameObject.SetActive(true);
			}
		}
	}

	private void ResizeCamera()
	{
		if (resizeCam)
		{
			Vector3 size = render.bounds.size;
			float x = size.x;
			// Width divided by aspect gives the view height needed to show the full width, and
			// orthographicSize is half that height. For example, width 10 at aspect 0.5 needs
			// height 20, so the size is 10.
			float num = x / Camera.main.aspect;
			Camera.main.orthographicSize = num / 2f;
		}
	}

	public void Process()
	{
		// The offset wraps back into 0–1 once it passes 1, so the texture repeats and the value
		// stays small.
		m_Offset += Time.deltaTime * BattleManager.s_GlobalSpeed * BattleManager.s_GlobalSpeedRatio * 0.1f * speedMult;
		if (m_Offset > 1f)
		{
			m_Offset -= 1f;
		}
		m_Material.mainTextureOffset = new Vector2(0f, m_Offset);
		m_CountDowntToEffect -= Time.deltaTime;
		// Example: from 15, the effect plays once when the countdown reaches 5. Just below 0 it
		// stops, and a new countdown of 15–25 s begins.
		if (m_CountDowntToEffect > 0f && m_CountDowntToEffect <= 5f)
		{
			if (!m_StartEffect)
			{
				if ((int)m_CurrentRoad < effect.Length && (bool)effect[(int)m_CurrentRoad])
				{
					effect[(int)m_CurrentRoad].Play(false);
				}
				m_StartEffect = true;
			}
		}
		else if (m_CountDowntToEffect < 0f)
		{
			m_CountDowntToEffect = Random.Range(15f, 25f);
			if ((int)m_CurrentRoad < effect.Length && (bool)effect[(int)m_CurrentRoad])
			{
				effect[(int)m_CurrentRoad].Stop(false);
			}
			m_StartEffect = false;
		}
	}
}
