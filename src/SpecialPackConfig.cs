/*
 * Singleton list of special packs with lookup by type, plus the serializable pack and item data
 * that PanelSpecialPack reads.
 */
using System;
using UnityEngine;

public class SpecialPackConfig : SingletonSingle<SpecialPackConfig>
{
    public SpecialPack[] specialPack;
    public const float presentHealthShowSpecialPack11 = 10;
    /// <summary>
    /// Hours added to the current time when a pack's deadline is first stored.
    /// </summary>
    public float hourTimeEndSpecialPack = 12;

    /// <summary>
    /// Linear search that returns the first entry of the given type; it logs an error and returns
    /// null when none matches.
    /// </summary>
    public SpecialPack GetSpecialPack(TypeSpecialPack type)
    {
        for (int i = 0; i < specialPack.Length; i++)
        {
            if (specialPack[i].typeSpecialPack == type)
            {
                return specialPack[i];
            }
        }
        Debug.LogError("Not have special Pack");

        return null;
    }

}
[Serializable]
public class SpecialPack
{
    public TypeSpecialPack typeSpecialPack;
    public string namePack;
    public float pricePack;
    public string priceSale;
    public string presentSale; 
    public TypeIAP typeIAP;
    public SpecialPackItem[] listSpecialPackItem;
    public SpecialPackItem[] listSpecialPackBonus;
}

[Serializable]
public class SpecialPackItem
{
    public string nameItem;
    /// <summary>
    /// May be rewritten to -2 at runtime for unlocked cars; -1 and -2 are shown as "Full" and
    /// "Max".
    /// </summary>
    public int amount;
    public TypeItemSpecialPack typeSpecialPack;
    public Sprite iconImg;
    public bool isCar;
}
