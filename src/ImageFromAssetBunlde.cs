/*
 * Shows one sprite from a loaded asset bundle on whichever SpriteRenderer, Image or RawImage is
 * assigned. Awake and OnEnable start a coroutine that waits for AssetBundleManager's loadDone and
 * then calls InitSprite, which resolves the bundle and sprite indices and overwrites every
 * assigned target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageFromAssetBunlde : MonoBehaviour
{
    public SpriteRenderer spriteRender;
    public Image image;
    public RawImage rawImage;

    public int currentAsset;
    public string assetName;
    public int currentSprite;
    public string spriteName;

    public bool isRenameWithAsset;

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

        // A cached index is kept only if it is in range and still points at the named entry. For
        // example, currentAsset 3 with two bundles loaded triggers a search by assetName, and the
        // result is stored for later calls.
        if(currentAsset >= AssetBundleManager.Instance.assetBundleInGame.Length 
            || AssetBundleManager.Instance.assetBundleInGame[currentAsset].name != assetName)
            currentAsset = AssetBundleManager.Instance.SearchIDAssetByName(assetName);

        var asset = AssetBundleManager.Instance.assetBundleInGame[currentAsset];

        // The sprite index is checked the same way against the chosen bundle's objectList.
        if (currentSprite >= asset.objectList.Count || asset.objectList[currentSprite].name != spriteName)
            currentSprite = AssetBundleManager.Instance.SearchIDSpriteByName(currentAsset, spriteName);


        if (spriteRender) spriteRender.sprite = asset.objectList[currentSprite] as Sprite;

        if (image) image.sprite = asset.objectList[currentSprite] as Sprite;

        if (rawImage)
        {
            // A RawImage takes a Texture rather than a Sprite, so the sprite is converted through
            // Global_Utils first.
            Texture tex = Global_Utils.TextureFromSprite(asset.objectList[currentSprite] as Sprite);
            rawImage.texture = tex;
        }
    }

    private void OnEnable()
    {
        StartCoroutine(WaitForInitSprite());
    }

    public IEnumerator WaitForInitSprite()
    {
        // The condition is checked once per frame until the manager reports that loading has
        // finished.
        yield return new WaitUntil(() =>
        {
            var retVL = true;
            return AssetBundleManager.Instance.loadDone == retVL;
        });

        InitSprite();
    }

    #endregion
}
