// Stand-in for 2DxFX's _2dxFX_DestroyedFX: the effect's settings on a UI image, with no shader behind them.
using UnityEngine;
using UnityEngine.UI;

public class _2dxFX_DestroyedFX : MonoBehaviour
{
	public float _Alpha = 1f;
	public float Destroyed = 0f;
	public Image CanvasImage;

	void Awake()
	{
		FindImage();
	}

	void Start()
	{
		FindImage();
	}

	void FindImage()
	{
		if (CanvasImage == null)
			CanvasImage = GetComponent<Image>();
	}
}
