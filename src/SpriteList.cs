/*
 * Serializable inspector data pairing renderer groups with sprite sets. The bosses match index j
 * of each array.
 */
using UnityEngine;

[System.Serializable]
public class SpriteRenderList
{
    public string name;
    public SpriteRenderer[] spriteRender;
}

[System.Serializable]
public class SpriteList
{
    public string name;
    public Sprite[] sprite;
    public string assetName;
    public string[] spriteName;
}
