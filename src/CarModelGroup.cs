/*
 * Holds one CarModel per car and shows only the one at CarModel.s_CurrentCarModel, then runs its
 * Init. When renderCam is set, it photographs that car: it renders into renderCarTexture, copies
 * the pixels into a new Texture2D and shows them as a sprite on spriteCar. It also starts
 * coroutines that wait for the asset bundles and then set up the sprite and image loaders.
 * s_CurrentGroup points to the group most recently initialised.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CarModelGroup : MonoBehaviour
{
    public static CarModelGroup s_CurrentGroup;
    public CarModel[] carList;

    public SpriteRenderer spriteCar;
    public RenderTexture renderCarTexture;
    public Camera renderCam;
    Texture2D m_Text2D;
    public GridLayoutGroup gridLayout;
    public Vector2 gridItemSize;

    public SpriteFromAssetBunlde[] loadAssets;
    public ImageFromAssetBunlde[] loadImageAssets;
    private void Awake()
    {
    }

    public CarModel Init(bool showupgrade = true, bool showdrone = true, bool showlight = false, bool showLockEffect = false, bool showColor = true, bool destroyUseless = false)
    {
        s_CurrentGroup = this;
        // Coroutines can only start on an active object, so an inactive group skips the asset
        // loaders on this call.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(LoadAsset());
            StartCoroutine(LoadImageAsset());
        }
        for (int index = 0; index < carList.Length; index++)
        {
            if (index == CarModel.s_CurrentCarModel)
                carList[index].gameObject.SetActive(true);
            else
                carList[index].gameObject.SetActive(false);
        }
        // s_CurrentCarModel must be a valid index into carList.
        CarModel carModelTemp = carList[CarModel.s_CurrentCarModel];
        // The colour is passed as Limit so the car uses its saved colour, and showTurret keeps its
        // default of false.
        carModelTemp.Init(showupgrade, showdrone, showlight, CarColorEnum.Limit, showLockEffect, showColor, destroyUseless);
        if (renderCam == null)
            return carModelTemp;
        renderCam.targetTexture = renderCarTexture;
        renderCam.gameObject.SetActive(true);
        // These objects are visible only while the snapshot is taken and are hidden again
        // afterwards.
        foreach (GameObject carModelTemporaryRenderObject in carModelTemp.temporaryRenderObject)
        {
            carModelTemporaryRenderObject.SetActive(true);
        }
        renderCam.Render();
        m_Text2D = new Texture2D(renderCarTexture.width, renderCarTexture.height, TextureFormat.ARGB32, false);

        Rect rect = new Rect(0, 0, renderCarTexture.width, renderCarTexture.height);
        // ReadPixels copies from RenderTexture.active, so the render texture must be made active
        // before the read.
        RenderTexture.active = renderCarTexture;
        m_Text2D.ReadPixels(rect, 0, 0);
        m_Text2D.Apply();

        // Clearing the target and the active texture stops the camera and later reads from using
        // renderCarTexture.
        renderCam.targetTexture = null;
        RenderTexture.active = null;
        renderCam.gameObject.SetActive(false);

        Vector2 pivot = new Vector2(0.5f, 0.5f);
        // At 100 pixels per unit, a 512-pixel-wide texture gives a sprite 5.12 units wide.
        var sprite = Sprite.Create(m_Text2D, rect, pivot, 100.0f, 1, SpriteMeshType.Tight);
        spriteCar.sprite = sprite;
        foreach (GameObject carModelTemporaryRenderObject in carModelTemp.temporaryRenderObject)
        {
            carModelTemporaryRenderObject.SetActive(false);
        }
        return carModelTemp;
    }

    /// <summary>
    /// Returns the first car whose colour range contains color, so list order decides overlaps. It
    /// returns 0 when no range matches, which is the same result as a match on the first car.
    /// </summary>
    public int DetectCarModelByColor(CarColorEnum color)
    {
        for(int index = 0; index < carList.Length; index++)
        {
            if(color >= carList[index].colorMin && color <= carList[index].colorMax)
            {
                return index;
            }
        }
        return 0;
    }

    IEnumerator LoadAsset()
    {
        yield return new WaitUntil(() => AssetBundleManager.Instance.loadDone);
        if (loadAssets.Length > 0)
        {
            for (int i = 0; i < loadAssets.Length; i++)
            {
                if (loadAssets[i] != null)
                    loadAssets[i].InitSprite();
            }
        }
    }

    IEnumerator LoadImageAsset()
    {
        yield return new WaitUntil(() => AssetBundleManager.Instance.loadDone);
        if (loadImageAssets.Length > 0)
        {
            for (int i = 0; i < loadImageAssets.Length; i++)
            {
                if (loadImageAssets[i] != null)
                    loadImageAssets[i].InitSprite();
            }
        }
    }
}
