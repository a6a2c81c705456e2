/*
 * Serializable records that pair a drone type with bonus damage or a car type with bonus health,
 * and BonusEffectData groups arrays of both under one name.
 */
using UnityEngine;

#region Drone
[System.Serializable]
public class DroneBonusData
{
	public string name;
	public DroneType drone;
	public int bonusDamage;
}
#endregion

#region Car
[System.Serializable]
public class CarBonusData
{
	public string name;
	public CarType car;
	public int bonusHealth;
}
#endregion

[System.Serializable]
public class BonusEffectData
{
	public string name;
	public DroneBonusData[] droneBonus;
	public CarBonusData[] carBonus;
}
