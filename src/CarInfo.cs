/*
 * Serializable data shapes for car records: unlocked effect ids, unlocked color ids, and per-car
 * unlock requirements with five stat ratings that default to 3.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class UserCarJson
{
	public int[] unlockEffect;
}

[Serializable]
public class CarColorJson
{
	[SerializeField]
	public List<int> unlockColor = new List<int>();
}

[Serializable]
public class CarInfo
{
	public string name;
	public CarInfo ()
	{
	}

	public int unlockLevel = 0;
	public int unlockGem = 0;
	public int unlockCoin = 0;

	public int armor = 3;
	public int speed = 3;
	public int addition = 3;
	public int weapon = 3;
	public int sideweapon = 3;
}
