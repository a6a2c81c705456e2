using UnityEngine;

public class GameOver : MonoBehaviour
{
	public static GameOver Instance;

	public PanelShareThisGame panelShareThisGame;

	void Awake()
	{
		Instance = this;
	}

	public void BtnDone()
	{
	}

	public void BtnBack()
	{
	}

	public void HidePanelRateGame()
	{
	}
}
