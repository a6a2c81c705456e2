/*
 * Serializable record holding a player's name, PlayFab id, coins, gems, experience, no-ads value
 * and car data string.
 */
using System;

[Serializable]
public class UserBackupData
{
	public string name;
	public string playfabID;
	public int coin;
	public int gem;
	public int exp;
	public int noAds;
	public string carData;


}
