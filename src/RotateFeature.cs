/*
 * Declares a UI component tagging a rotate item with type, id, circle image and text, plus a
 * serializable gift record and the item type enumeration.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ItemRotateID : MonoBehaviour
{
    public ItemRotateType itemType;
    public int id;
    public Image circle;
    public Text txtDescription;
}

/// <summary>
/// Award Rotate Part
/// </summary>

[System.Serializable]
public class Gift
{
    public int id;
    public ItemRotateType typeItem;
    public string description;
    public Color32 color;
}

public enum ItemRotateType
{
    Boost,
    Coin,
    Coins,
    Gasoline,
    Gasolines,
    Gems,
    Magnet,
    Gem,
    Score,
    Car,
}
