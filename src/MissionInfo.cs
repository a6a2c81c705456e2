/*
 * Holds one mission's settings and progress as a serializable record: its MissionType, amount,
 * reward and gotReward arrays, texts, current counters and card rewards.
 */
using UnityEngine;

[ System.Serializable]
public class MissionInfo {
    public MissionType type;
    public int[] amount;
    public int[] reward;
    public int[] gotReward;
    public string name = string.Empty;
    public string description = string.Empty;
    public int currentAmount ;
	public int currentReward;
    public int currentLevel;
    public bool isAvailable;
    public CardReward[] cardRewards;
}

public enum MissionType
{
    KillEnemy,
    CollectCoin,
    CollectGem,
    UseBooster,
    KillBoss,
    DestroyTrain,
    PickupItem,
    Score,
}
