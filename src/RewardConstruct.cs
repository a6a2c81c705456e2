/*
 * Serializable record of reward quantities: gems, coins, cards, booters and car paint.
 */
using UnityEngine;

[System.Serializable]
public class RewardConstruct
{
	public int gemAmount;
	public int coinAmount;
	public int cardAmount;
	public int booterAmount;
	public int carPaintAmount;
}
