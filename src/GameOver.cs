using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game-over panel, shown by SaveMe when the run ends: it keeps the run's results (high scores to PlayFab,
/// experience, the distance toward the next boss, kills toward car conditions) and leads back to the menu.
/// </summary>
public class GameOver : MonoBehaviour
{
	public static GameOver Instance;

	public PanelShareThisGame panelShareThisGame;
	public GameObject panelRateGame;
	public LevelBar levelBar;
	public Text txtScore;
	public Text txtHighScore;
	public Text txtCoin;
	public Text txtGem;
	public Text txtEnemyKilled;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The run's score is the one the HUD shows: kill score plus distance plus kills. Experience grows by one per kill, two with Double EXP.
	/// </summary>
	void OnEnable()
	{
		PlayerInfo playerInfo = BattleManager.Instance.playerInfo;
		GameHud.Instance.UpdateUI();
		int score = (int)GameHud.Instance.totalscore;
		int enemyKilled = (int)playerInfo.enemyKilled;

		playerInfo.SetHighScore(score);
		playerInfo.SetHighScoreWeekly(score);
		playerInfo.SetHighScoreDaily(score);
		playerInfo.SetHighScoreEvent(score);
		if (!BattleManager.Instance.WorldBoss)
		{
			EnemyGenerator.Instance.Save_Distance_Count_Boss();
		}
		else
		{
			WorldBossController worldBoss = SingletonSingle<WorldBossController>.s_Instance;
			worldBoss.currentUser.totalDamageDealed += BattleManager.Instance.CountDamageWorldBoss;
			worldBoss.SubmitDamageBoss();
			worldBoss.StartCoroutine(worldBoss.SubmitTransaction(BattleManager.Instance.CountDamageWorldBoss));
		}
		SpecialConditionData.s_Instance.SubmitData(ConditionType.Kill, enemyKilled);
		EventController.s_Instance.SubmitMissionScore(MissionType.KillEnemy, enemyKilled);
		EventController.s_Instance.SubmitMissionScore(MissionType.CollectCoin, PlayerController.Instance.coinCollect);
		EventController.s_Instance.SubmitMissionScore(MissionType.CollectGem, PlayerController.Instance.gemCollect);
		EventController.s_Instance.SubmitMissionScore(MissionType.UseBooster, PlayerController.Instance.totalUseBooster);
		EventController.s_Instance.SubmitMissionScore(MissionType.KillBoss, EnemyGenerator.Instance.totalBossDestroy);
		EventController.s_Instance.SubmitMissionScore(MissionType.DestroyTrain, EnemyGenerator.Instance.totalTrainDestroy);
		EventController.s_Instance.SubmitMissionScore(MissionType.PickupItem, (int)playerInfo.itemScore);
		EventController.s_Instance.SubmitMissionScore(MissionType.Score, score);
		EventController.s_Instance.SaveDataLocal();

		txtScore.text = score.ToString();
		txtHighScore.text = playerInfo.highScore.ToString();
		txtCoin.text = PlayerController.Instance.coinCollect.ToString();
		txtGem.text = PlayerController.Instance.gemCollect.ToString();
		txtEnemyKilled.text = enemyKilled.ToString();

		levelBar.Init();
		int exp = playerInfo.experience + (ExtraItemController.s_ExtraItemList[0].isBought ? 2 : 1) * enemyKilled;
		playerInfo.experience = exp;
		Profile.Instance.SaveExperience(exp);
		levelBar.SetNewExp(exp);
	}

	public void BtnDone()
	{
		SoundManager.Instance.PlayOnShoot(SoundType.Click);
		BattleManager.Instance.ResetAll();
		SoundManager.Instance.PlayMusic(SoundType.MainMenu);
		NotifyInfo.Instance.LoadScene(SceneName.MainMenu);
	}

	public void BtnBack()
	{
		BtnDone();
	}

	public void HidePanelRateGame()
	{
		panelRateGame.SetActive(false);
	}
}
