/*
 * Serializable per-car upgrade state, plus a wrapper holding an array of them for JSON;
 * CheckFullUpgrade is true only when main, side, armor and special all reach 9.
 */
using System;
using UnityEngine;

[Serializable]
public class CarUpgradeInfo
{
    public int main = 1;
    public int armor = 1;

    public int unlock;
    public int side;
    public int special;
    public int currentColor;

    /// <summary>
    /// Upgrade cap; unlock and currentColor are not part of the full-upgrade check.
    /// </summary>
    private int _MaxValue = 9;

    public bool CheckFullUpgrade()
    {
        if (main >= _MaxValue && side >= _MaxValue && armor >= _MaxValue && special >= _MaxValue)
            return true;
        return false;
    }
}

[Serializable]
public class CarUpgradeInfoJson
{
    public CarUpgradeInfo[] upgradeInfo;
}
