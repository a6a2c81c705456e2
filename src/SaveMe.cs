/*
 * When enabled, offers the player a revival paid for in gems. It goes straight to the game-over
 * panel instead when gems are short, too many revivals have been used, or a world-boss battle is
 * running. The static Index counts revivals and sets the price. ButtonSave spends the gems and
 * spawns a pooled object at the player's stored position, and Clock_Count_Down gives up and shows
 * game over.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SaveMe : MonoBehaviour
{
	public static SaveMe Instance;
	public Button Bt_Save;
	public Text Txt_Coin;
	public Image Time_CountDown;
	public GameObject Panel_Gameover;
	private float SpeedCountDown;
	/// <summary>
	/// One-based revival count. ButtonSave raises it and Clock_Count_Down resets it to 1.
	/// </summary>
	public static int Index = 1;
	private int gem_Revival;

	public static SaveMe GetInstance
	{
		get
		{
			return Instance;
		}
	}

	private void Awake()
	{
		Instance = this;
	}

	private void OnEnable()
	{
		ShowPanelSaveMe();
	}

	public void Clock_Count_Down()
	{
		base.gameObject.SetActive(false);
		Panel_Gameover.SetActive(true);
		Index = 1;
	}

	private IEnumerator WaitForRealSeconds(float time)
	{
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time)
		{
			yield return null;
		}
	}

	public void ButtonSave()
	{
		SoundManager.Instance.PlayOnShoot(SoundType.Revival);
		Index++;
		BattleManager.Instance.playerInfo.SubGem(gem_Revival);
		base.gameObject.SetActive(false);
		PoolManager.Instance.GetFreeObject(PoolObject.Revice, PlayerController.Instance.PosPlayerTemp, true, true);
	}

	private int GetInfo_CoinRevival()
	{
		// Price by Index: the first revival costs 1 and the third costs 5. Index 9 and above costs
		// 55, but the panel closes once Index passes 10.
		int[] array = new int[9] { 1, 3, 5, 10, 15, 20, 30, 40, 55 };
		if (Index > array.Length)
		{
			return array[array.Length - 1];
		}
		return array[Index - 1];
	}

	private void ShowPanelSaveMe()
	{
		gem_Revival = GetInfo_CoinRevival();
		if (BattleManager.Instance.playerInfo.gem < gem_Revival || Index > 10 || BattleManager.Instance.WorldBoss)
		{
			base.gameObject.SetActive(false);
			Panel_Gameover.SetActive(true);
		}
		else
		{
			Txt_Coin.text = gem_Revival.ToString();
			SoundManager.Instance.PlayOnShoot(SoundType.ClockCountDown);
		}
	}
}
