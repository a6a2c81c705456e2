/*
 * Takes one still image from renderCam at start and shows it on rawImage. The camera renders once
 * into a screen-sized RenderTexture, those pixels are copied into a Texture2D, and the listed
 * objects are then disabled or destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraToTexture : MonoBehaviour
{

    public RenderTexture renderTexture;
    public Camera renderCam;
    public RawImage rawImage;

    public GameObject[] listDisable;
    public GameObject[] listDestroy;
    private Texture2D m_Text2D;

    private void Start()
    {
        CreateRenderTexture(true);
    }

    void CreateRenderTexture(bool param)
    {
        renderTexture = new RenderTexture(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);
        renderCam.targetTexture = renderTexture;
        renderCam.Render();
        m_Text2D = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGB24, false);
        Rect rect1 = new Rect(0, 0, renderTexture.width, renderTexture.height);
        // ReadPixels copies from whichever RenderTexture is active, so that must be set first.
        // Apply then uploads the copied pixels.
        RenderTexture.active = renderTexture;
        m_Text2D.ReadPixels(rect1, 0, 0);
        m_Text2D.Apply();

        // Clearing both sends the camera and later pixel reads back to the screen.
        renderCam.targetTexture = null;
        RenderTexture.active = null;
        rawImage.texture = m_Text2D;

        // Frees the render target; the picture stays on rawImage through m_Text2D.
        renderTexture.Release();

        foreach (var item in listDisable)
        {
            item.SetActive(false);
        }

        foreach (var item in listDestroy)
        {
            Destroy(item);
        }
    }
}
