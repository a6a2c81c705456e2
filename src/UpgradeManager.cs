/*
 * Holds EnemyInfo, the per-level enemy stats kept in EnemyData, and UpgradeItemInfo, one level of
 * an upgrade item; DataManager's JSON loaders fill both.
 */
using UnityEngine;
using UnityEngine.Purchasing;

[System.Serializable]
public class EnemyInfo
{
	public int Damage;
	public int Health;
	public int Point;
}

public class UpgradeItemInfo
{
	public string Name { get; set; }

	public string Title { get; set; }

	public string Description { get; set; }

	public int Level { get; set; }

	/// <summary>
	/// Read as a float, unlike the integer fields beside it.
	/// </summary>
	public float Duration { get; set; }

	public int Price { get; set; }
}
