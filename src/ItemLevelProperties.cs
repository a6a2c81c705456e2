/*
 * Plain container of five integer level values, each settable and zero until assigned.
 */
using UnityEngine;

public class ItemLevelProperties
{
    public ItemLevelProperties() { }

    public int Boost { get; set; }
    public int Magnet { get; set; }
    public int Mulfactor { get; set; }
    public int Hp { get; set; }
    public int DoubleShoot { get; set; }
}
