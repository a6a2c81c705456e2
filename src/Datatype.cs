/*
 * Serializable shapes for DataManager's tables and saved state. GameData groups the enemy, drone
 * and weapon level tables, LocalUserData holds session choices, BossStatus is written to
 * PlayerPrefs as JsonUtility JSON, and BoosterInfo entries are set in the inspector.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;




#region ENEMY_INFO

[System.Serializable]
public class EnemyData
{
	public string name;
	public EnemyType type;
	/// <summary>
	/// 1-based in GetEnemyInfoValue, where level 1 reads index 0.
	/// </summary>
	public EnemyInfo[] level;
}

#endregion ENEMY_INFO

#region DRONE_INFO

[System.Serializable]
public class DroneData
{
	public string name;
	public string description;
	public DroneType type;
	/// <summary>
	/// Read zero-based by GetDroneData.
	/// </summary>
	public Drone[] level;
}

#endregion DRONE_INFO

#region UPGRADE_VEHICLE_INFO


[System.Serializable]
public class Weapon
{
	public int damage;
	public int upgradeCoin;
}
[System.Serializable]
public class VehicleLevelData
{
	public string name;
	public string description;
	public WeaponEnum type;
	/// <summary>
	/// Indexed by the level number itself in GetUpgradeInfoValue.
	/// </summary>
	public Weapon[] level;
}

#endregion UPGRADE_VEHICLE_INFO

#region INVENTORY_CARD_MAIN

[System.Serializable]
public class UserCard
{
	public int amount;
	public bool isFliped;
}

[System.Serializable]
public class UserCardJson
{
	public GroupCard group;

	public UserCard[] userCards;
}

[System.Serializable]
public class ListUserCardJson
{
	public List<UserCardJson> listUserCardJson;
}
#endregion INVENTORY_CARD_MAIN

#region USER_DATA

#region GAME_DATA
//used for local data
[System.Serializable]
public class GameData
{
	public EnemyData[] enemyData;

	public DroneData[] droneData;

	public VehicleLevelData[] vehicleLevelData;

	public List<GroupCardInfo> listGroupCard;
}
#endregion GAME_DATA

#region LOCAL_USER_DATA
//used for temp local
[System.Serializable]
public class LocalUserData
{
	/// <summary>
	/// One slot per drone side; LoadLocalUserData creates it with two slots.
	/// </summary>
	public int[] currentDrone;

	public ListUserCardJson userCardJson;


	public int maxGasoline = 10;

}
#endregion LOCAL_USER_DATA
#endregion USER_DATA
#region BOSS INFO

[System.Serializable]
public class BossInfo
{
	[SerializeField]
	public BossType type;
	[SerializeField]
	public int currentLevel;
}

[System.Serializable]
public class BossStatus
{
	[SerializeField]
	public BossInfo[] bossInfo;
	[SerializeField]
	public int currentBoss;

	/// <summary>
	/// Public, so JsonUtility saves it too, although LoadLocalUserData restores only the boss
	/// levels.
	/// </summary>
	public BossType currentBossType;
}

#endregion BOSS INFO

#region LOCAL_DATA

//BOOSTER SYSTEM
[System.Serializable]
public class BoosterInfo
{
	public string nameBooster;
	public BoosterType boosterType;
	public Sprite spriteBooster;
	public ObscuredInt numCurBooster;
	public string descriptionBooster;

	public Currency currency;
	public ObscuredInt price1Booster;
	public ObscuredFloat timeUseBooster;
	public ObscuredFloat timeWaitForNext;
}


#endregion LOCAL_DATA

/// <summary>
/// Member order matters because boss indices 0 to 4 are cast to this enum, so Boss5 is 4.
/// </summary>
public enum BossType
{
	Boss1,
	Boss2,
	Boss3,
	Boss4,
	Boss5,
}
