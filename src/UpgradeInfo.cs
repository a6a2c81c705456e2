/*
 * Holds one parsed row of the UpgradeInfo resource, built by DataManager.LoadUpgradeInfo.
 */
using UnityEngine;

public class UpgradeInfo
{
    public string Name { get; set; }

    public string Description { get; set; }

    public int Level { get; set; }

    public int Damage { get; set; }

    public int UpgradeCoin { get; set; }
}
