/*
 * Experience bar: Init reads the player's experience and the level thresholds from BattleManager.
 * SetNewExp pays a reward for each level crossed, then animates the bar toward the new experience.
 * lastExp, lastLevel and currentProgress carry the bar's state between calls.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelBar : MonoBehaviour
{
	public float currentProgress;
	public int lastExp;
	public int lastLevel;

	public int[] levelList;

	public Image fill;
	public Text textLevel;
	public Text textLevelTitle;

	public void Init()
	{
		levelList = BattleManager.Instance.PlayerLvlList();
		lastExp = (int)BattleManager.Instance.playerInfo.experience;
		lastLevel = GetLevelByExp(lastExp);
		StartCoroutine(SetLevelByExp(lastExp));
	}

	public void SetNewExp(int exp)
	{
		// Rewards run for each level from lastLevel+1 up to the new level; e.g. going from level 3
		// to 5 rewards levels 4 and 5.
		for (int level = lastLevel + 1; level <= GetLevelByExp(exp); ++level)
			Reward(level);
		StartCoroutine(SetLevelByExp(exp));
	}

	private void Test()
	{
	}

	private int GetLevelByExp(int exp)
	{
		// Scans from the top threshold down, and exp must exceed levelList[i]: with {0, 100, 250},
		// exp 150 gives level 1 and exp 100 gives level 0.
		for (int i = levelList.Length - 1; i > 0; --i)
		{
			if (exp > levelList[i])
			{
				return i;
			}
		}
		return 0;
	}

	IEnumerator SetBarFill(float start, float end, float step = 0.03f)
	{
		// Steps up until one more step would pass end, then snaps to end; if start already reaches
		// end, the fill is set to end at once.
		while (start + step < end)
		{
			start += step;
			fill.fillAmount = start;
			yield return StartCoroutine(WaitForRealTime(0.01f));
		}
		fill.fillAmount = end;
	}

	public static IEnumerator WaitForRealTime(float delay)
	{
		float pauseEndTime = Time.realtimeSinceStartup + delay;
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}
	}

	private void Reward(int level)
	{
		if (level % 10 == 0)
		{
			// Multiples of 10 give gems, level/10 + 1, so level 20 gives 3.
			int gem = Mathf.FloorToInt(level / 10) + 1;
			BattleManager.Instance.playerInfo.AddGem(gem);
			NotifyInfo.Instance.SetInfo("Level up! You got", gem.ToString(), "gems");
		}
		else if (level % 5 == 0)
		{
			MysteryData.SaveCountMystery(MysteryData.GetCountMystery() + 1);
			NotifyInfo.Instance.SetInfo("Level up! You got", "1", "Luckywheel ticket!");
		}
		else
		{
			// Other levels give 150 coins per started ten levels, capped at 1000: level 7 gives
			// 150, level 63 gives 7 × 150 = 1050, capped to 1000.
			int rank = Mathf.FloorToInt(level / 10) + 1;
			int coin = rank * 150;
			coin = Mathf.Min(coin, 1000);
			BattleManager.Instance.playerInfo.AddCoin(coin);
			NotifyInfo.Instance.SetInfo("Level up! You got", coin.ToString(), "coins!");
		}
	}

	/// <summary>
	/// Fills the bar to full once per level gained, then shows the progress inside the new level.
	/// The levels' rewards are paid by SetNewExp.
	/// </summary>
	private IEnumerator SetLevelByExp(int exp)
	{
		int nextLevel = GetLevelByExp(exp);
		int currentLevel = lastLevel;
		for (currentLevel = lastLevel; currentLevel < nextLevel; ++currentLevel)
		{
			float nextProgress = 1f;
			yield return StartCoroutine(SetBarFill(currentProgress, nextProgress));
			textLevel.text = (currentLevel + 1).ToString();
			SoundManager.Instance.PlayOnShoot(SoundType.CoinGold);
			currentProgress = 0f;
		}

		// The top index is max level, so the bar stays full.
		if (nextLevel == levelList.Length-1)
		{
			currentProgress = 1f;
			textLevelTitle.text = "Max Level";
		}
		else
		{
			// Progress within the level: with {0, 100, 250} and exp 175, level 1 gives (175 − 100)
			// / 150 = 0.5.
			float nextProgress = (float)(exp - levelList[nextLevel]) / (float)(levelList[nextLevel + 1] - levelList[nextLevel]);
			// Init passes lastExp, so the first display jumps straight to its fill.
			if (lastExp == exp) // skip bar fill
			{
				fill.fillAmount = nextProgress;
				textLevel.text = lastLevel.ToString();
			}
			else
				StartCoroutine(SetBarFill(currentProgress, nextProgress, 0.02f));

			currentProgress = nextProgress;
		}
		lastExp = exp;
		lastLevel = nextLevel;
		GoogleAnalyticsControl.instance.LogLevel(lastLevel);
	}

}
