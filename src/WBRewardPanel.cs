/*
 * On Start, builds one cloned reward row per entry in WorldBossController.rewards, plus the
 * separate last-hit reward row.
 */
using UnityEngine;
using UnityEngine.UI;

public class WBRewardPanel : MonoBehaviour
{
	public WBReward reward;
	public Sprite[] medalSprites;
	public string[] rankIndexs;
	
	[Header ("Last Hit")]
	public WBReward rewardGiveUI;

	void Start()
	{
		// Runs once, so the clones are added a single time and are not rebuilt on later enables.
		InitPanel();
	}

	public void InitPanel()
	{
		for (int i = 0; i < WorldBossController.s_Instance.rewards.Length; i++)
		{
			var rewardConstruct = WorldBossController.s_Instance.rewards[i];

			// The first medalSprites.Length rewards get a medal. Later ones get a rank label read
			// at rankIndexs[i - 3], so that index lines up only with three medal sprites: reward 3
			// uses rankIndexs[0].
			if (i < medalSprites.Length)
			{
				// Each row is a clone of the template, placed under the template's parent, so the
				// rows list beside it.
				WBReward _reward = Instantiate(reward, reward.gameObject.transform.parent);
				_reward.gameObject.SetActive(true);
				_reward.Init(rewardConstruct.gemAmount.ToString(), rewardConstruct.coinAmount.ToString(), rewardConstruct.booterAmount, rewardConstruct.cardAmount, rewardConstruct.carPaintAmount, _medalSprite:medalSprites[i]);
			}
			else
			{
				WBReward _reward = Instantiate(reward, reward.gameObject.transform.parent);
				_reward.gameObject.SetActive(true);
				_reward.Init(rewardConstruct.gemAmount.ToString(), rewardConstruct.coinAmount.ToString(), rewardConstruct.booterAmount, rewardConstruct.cardAmount, rewardConstruct.carPaintAmount, _rank:rankIndexs[i-3]);
			}
		}

		var _rewardConstructLastHit = WorldBossController.s_Instance.rewardConstructLastHit;
		// The last-hit row gets no medal or rank, so both stay hidden.
		rewardGiveUI.Init(_rewardConstructLastHit.gemAmount.ToString(), _rewardConstructLastHit.coinAmount.ToString(), _rewardConstructLastHit.booterAmount, _rewardConstructLastHit.cardAmount, _rewardConstructLastHit.carPaintAmount);
	}
}
