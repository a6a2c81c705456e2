// Stand-in for 2DxFX's _2dxFX_DestroyedFX: the effect's settings on a UI image, with no shader behind them.
using UnityEngine;
using UnityEngine.UI;

public class _2dxFX_DestroyedFX : MonoBehaviour
{
	public float _Alpha = 1f;
	public float Destroyed = 0f;
	Image m_CanvasImage;

	/// <summary>The UI image the effect draws on; the effect's object always has one, as in the scenes.</summary>
	public Image CanvasImage
	{
		get
		{
			if (m_CanvasImage == null)
				m_CanvasImage = GetComponent<Image>();
			if (m_CanvasImage == null)
				m_CanvasImage = gameObject.AddComponent<Image>();
			return m_CanvasImage;
		}
		set { m_CanvasImage = value; }
	}
}
