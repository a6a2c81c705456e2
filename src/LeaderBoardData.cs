/*
 * Leaderboard records: PlayFabLeaderboard keeps two lists of PlayFabUserData, one for the board
 * and one around the user, plus the current player. Init must run first; it fills both lists with
 * amount placeholders scored -1 and indexed by position, and clears both flags.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class PlayFabUserData {
	public string Name = string.Empty;
	public string PlayfabID = string.Empty;
	public int Score;
	public int ID = -1;
	public int leaderboardID = -1;
	public int leaderboardAroundUserID = -1;
	public int currentCar = 1;
	public string avatarUrl = string.Empty;
	public Texture2D Avatar;

	/// <summary>
	/// Leaves leaderboardID, leaderboardAroundUserID, currentCar and avatarUrl at their defaults.
	/// </summary>
	public PlayFabUserData (string Name, string PlayfabID, int Score, int ID, Texture2D avatar) {
		this.PlayfabID = PlayfabID;
		this.Name = Name;
		this.Score = Score;
		this.ID = ID;
		Avatar = avatar;
	}

}

[System.Serializable]
public class PlayFabLeaderboard {
	public string name = string.Empty;
	public int amount;
	public int id;
	public float lastTimeUpdate = -9999;
	public List <PlayFabUserData> leaderboard;
	public int realAmountLeaderboard;
	public List <PlayFabUserData> leaderboardAroundUser;
	public int realAmountLeaderboardAroundUser;

	public bool[] isUpdated;

	public PlayFabUserData currentPlayer;

	public void Init () {
		leaderboard = new List<PlayFabUserData>();
		leaderboardAroundUser = new List<PlayFabUserData>();
		currentPlayer = new PlayFabUserData(string.Empty, string.Empty, -1, 0, null);

		isUpdated = new bool[2];
		// With amount zero or negative, both lists stay empty.
		for (int i = 0; i < amount; i ++) {
			PlayFabUserData u = new PlayFabUserData(string.Empty, string.Empty, -1, i, null);
			leaderboard.Add(u);
			// Builds a second object so the two lists never share an entry.
			u = new PlayFabUserData(string.Empty, string.Empty, -1, i, null);
			leaderboardAroundUser.Add(u);
		}
		isUpdated[0] = isUpdated[1] = false;
		lastTimeUpdate = -9999;
	}
}
