/*
 * Assigns a sprite from a loaded asset bundle to an assigned SpriteRenderer, Image or RawImage,
 * but only to targets that are still empty. Awake and OnEnable each start a coroutine that polls
 * the manager's loadDone every frame and then calls InitSprite. InitSprite resolves the indices
 * from the cache or by name, as the image variant does. ActiveGameObject turns the object off and
 * back on so that OnEnable runs the wait-and-assign pass again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpriteFromAssetBunlde : MonoBehaviour
{
    public SpriteRenderer spriteRender;
    public Image image;
    public RawImage rawImage;

    public int currentAsset;
    public string assetName;
    public int currentSprite;
    public string spriteName;

    public bool preventAutoActive;

    #region Unity lifecircle

    private void Awake()
    {
        StartCoroutine(WaitForInitSprite());
    }

    #endregion

    #region Methods

    public void InitSprite()
    {
        if (!AssetBundleManager.Instance) return;

        if (currentAsset >= AssetBundleManager.Instance.assetBundleInGame.Length
            || AssetBundleManager.Instance.assetBundleInGame[currentAsset].name != assetName)
            currentAsset = AssetBundleManager.Instance.SearchIDAssetByName(assetName);

        var asset = AssetBundleManager.Instance.assetBundleInGame[currentAsset];

        if (currentSprite >= asset.objectList.Count || asset.objectList[currentSprite].name != spriteName)
            currentSprite = AssetBundleManager.Instance.SearchIDSpriteByName(currentAsset, spriteName);

        // Each target is filled only when it is empty, so a sprite or texture that is already set
        // is never replaced.
        if (spriteRender)
        {
            if (spriteRender.sprite == null)
                spriteRender.sprite = asset.objectList[currentSprite] as Sprite;
        }
        if (image)
        {
            if (image.sprite == null)
                image.sprite = asset.objectList[currentSprite] as Sprite;
        }
        if (rawImage)
        {
            if (rawImage.texture == null)
                rawImage.texture = asset.objectList[currentSprite] as Texture;
        }
    }
    #endregion

    #region Tool Funcs

    public void ActiveGameObject()
    {
        var isActive = gameObject.activeSelf;

        // When preventAutoActive is set, nothing happens.
        if(!preventAutoActive)
        {
            // For an active object, this turns it off and then on again, which fires OnEnable and
            // restarts WaitForInitSprite. The object ends in the same active state it started in.
            gameObject.SetActive(!isActive);
            gameObject.SetActive(isActive);
        }
    }
    #endregion

    #region Coroutines

    private void OnEnable()
    {
        StartCoroutine(WaitForInitSprite());
    }

    private IEnumerator WaitForInitSprite()
    {
        // The loop yields one frame at a time until loading is finished.
        while (!AssetBundleManager.Instance.loadDone)
        {
            yield return null;
        }

        InitSprite();
    }
    #endregion
}
