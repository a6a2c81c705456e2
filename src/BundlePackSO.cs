/*
 * Serializable data for bundle offers: a BundleGroup carries display text, its product id, a
 * purchase limit and its reward collects, and each BundleCollect may carry extra BundleGift
 * rewards that are shown as separate rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class BundleGroup
{
    public string name;
    public string price;
    public string saleText;
    public TypeIAP typeIAP;
    public int purchaseLimit;
    public BundleCollect[] listBundleCollect;
}
[System.Serializable]
public class BundleCollect
{
    public string myName;
    public string price;
    public Sprite myIconNum;
    public TypeBundlePack typeBundle;
    public int valueReward;

    /// <summary>
    /// Hidden from the inspector but still serialized as public fields; BundlePackItem uses the
    /// mask sprite and mask color to tint the row overlay.
    /// </summary>
    [HideInInspector]
    public Sprite myIconNumMaskColor;
    [HideInInspector]
    public Sprite myIconGiftOpen;
    [HideInInspector]
    public Sprite myIconGiftOpenMask;
    [HideInInspector]
    public Color myMaskColor;
    public List<BundleGift> lstBundleGift = new List<BundleGift>();

    /// <summary>
    /// Field-by-field copy; the gift list is assigned by reference, so the clone and the source
    /// share one list and a gift added through either appears in both.
    /// </summary>
    public static BundleCollect Clone(BundleCollect _bundle)
    {
        var bundleCollect = new BundleCollect();
        bundleCollect.myName = _bundle.myName;
        bundleCollect.price = _bundle.price;
        bundleCollect.myIconNum = _bundle.myIconNum;
        bundleCollect.typeBundle = _bundle.typeBundle;
        bundleCollect.valueReward = _bundle.valueReward;
        bundleCollect.myIconNumMaskColor = _bundle.myIconNumMaskColor;
        bundleCollect.myIconGiftOpen = _bundle.myIconGiftOpen;
        bundleCollect.myIconGiftOpenMask = _bundle.myIconGiftOpenMask;
        bundleCollect.myMaskColor = _bundle.myMaskColor;
        bundleCollect.lstBundleGift = _bundle.lstBundleGift;
        return bundleCollect;
    }
}
[System.Serializable]
public class BundleGift
{
    public TypeBundlePack typeBundle;
    public Sprite myIconNum;
    public int valueReward;
}
