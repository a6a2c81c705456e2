/*
 * Scene-level controller for a run: Start shows the HUD and tutorial, HideTutorialPlay begins
 * play, and the pause and game-over calls mark BattleManager as paused. Pausing sets
 * Time.timeScale to 0 and pauses audio, so the waits here and in the panels use real time. In a
 * world-boss run whose "newboss" PlayerPrefs flag is 1, a coroutine chain plays a camera shake, a
 * 4-second warning, the boss's entry and a scripted dialogue, and only then brings back the
 * boosters and the pause button. Otherwise the boss spawns at once.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

[Prefab("InGameManager", false)]
public class InGameManager : MonoBehaviour
{
	public GameHud PanelGameHud;
	public GameOver PanelGameOver;
	public GamePause PanelGamePause;
	public NotifyInfo PanelNotifyInfo;
	public GameObject Tutorial;
	public GameObject PanelSaveMe;
	public GameObject paneItems;
	public GameObject btnPause;
	public UICharacterTalk characerTalk;

	/// <summary>
	/// Set in Awake; the most recently awakened manager is the one returned.
	/// </summary>
	public static InGameManager Instance;

	public bool characterTalk = true;
	#region world boss controller
    public PanelCenterScore panelCenterScore;

    public GameObject panelUseBoosters;
	public EnemyGenerator enemyGenerate;

	public CinematicBossWarning cinematicWarning;
	public bool bossTalk = false;
	[Header("Chat Scripts")]
    public BossChat[] chats;
	public UICharacterTalk[] characterChat;
    #endregion
    void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		PanelGameHud.gameObject.SetActive(true);
		PanelGamePause.gameObject.SetActive(false);
		this.Tutorial.SetActive(true);
		GoogleAnalyticsControl.instance.LogScreen(ScreenLog.GamePlay);
		Plugin.AdmobController.instance.HideNativeExpress();
		panelCenterScore.Hide();
    }

	public void ShowGameOver()
	{
		BattleManager.Instance.IsPause = true;
		StartCoroutine(DelayGameOver());
	}

	public void ShowGamePause()
	{
		PanelGamePause.gameObject.SetActive(true);
		BattleManager.Instance.IsPause = true;
		// A zero timeScale stops scaled-time gameplay; GamePause's count and the waits here use
		// real time so they still run.
		Time.timeScale = 0;
		SoundManager.Instance.PlayOnShoot(SoundType.Pause);
		SoundManager.Instance.PauseMusic();
		SoundManager.Instance.PauseSoundLoop();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Pauses only when the app goes to the background and the battle isn't already paused, so
		// an open pause or game-over state isn't entered again.
		if (pauseStatus && !BattleManager.Instance.IsPause)
		{
			if (pauseStatus)
			{
				ShowGamePause();
			}
		}
	}

	public IEnumerator DelayGameOver()
	{
		yield return StartCoroutine(WaitForRealTime(1));
	}

	public static IEnumerator WaitForRealTime(float delay)
	{
		// Polls real time each frame, so the delay still ends while Time.timeScale is 0.
		float pauseEndTime = Time.realtimeSinceStartup + delay;
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}
	}


    #region eventStartGame
    public void HideTutorialPlay()
	{
		btnPause.SetActive(true);
		PlayerController.Instance.OnPointerDown(null);
		this.Tutorial.SetActive(false);
		EnemyGenerator.Instance.Init();
		PlayerController.Instance.IsPlay = true;
		panelCenterScore.Hide();
		paneItems.GetComponent<PanelItems>().PlayGame();
		if (BattleManager.Instance.WorldBoss)
		{
			characerTalk.gameObject.SetActive(false);
			panelUseBoosters.SetActive(false);
			// PlayerPrefs.GetInt gives 0 for a missing key, so with no saved flag the boss spawns
			// without the cinematic.
			if (PlayerPrefs.GetInt("newboss") == 1)
                StartCoroutine(CinematicSequence());
			else
			{
				SingletonSingle<WorldBossController>.s_Instance.SpawnBoss();
				panelUseBoosters.SetActive(true);
			}
        }
		else
			characerTalk.gameObject.SetActive(true);
	}
	#endregion
    public void Show_Save_Me()
	{
		PanelSaveMe.SetActive(true);
	}

	public void ShowPanelFastBuyItem()
	{
		panelUseBoosters.SetActive(false);
		btnPause.SetActive(false);
		paneItems.SetActive(true);
		characerTalk.gameObject.SetActive(false);
	}

	public void SetTimeKey(string value, bool isAcion)
	{
		UITopPlayerInfo.s_Instance.txtTimeKey.gameObject.SetActive(isAcion);
		UITopPlayerInfo.s_Instance.txtTimeKey.text = value;
	}

    #region cinematicMainefest
    private IEnumerator ShakeCam()
    {
		ShakeCamera.Instance.Shake(0.1f);
		// Waits until the camera shake intensity has dropped to 0 or below.
		yield return new WaitUntil(() => ShakeCamera.Instance.shake_intensity <= 0);
    }

	private IEnumerator FadingWarning()
    {
        cinematicWarning.gameObject.SetActive(true);
		cinematicWarning.SetCurrentBoss(SingletonSingle<WorldBossController>.s_Instance.worldBossDataContruct.currentBoss);
        cinematicWarning.SetBossName(SingletonSingle<WorldBossController>.s_Instance.GetBossName());
        yield return new WaitForSecondsRealtime(4);
		cinematicWarning.Hide();
        // After Hide, it waits until the warning is inactive in the hierarchy, so the boss spawns
        // only once the warning has gone.
        yield return new WaitUntil(() => !(cinematicWarning.gameObject.activeInHierarchy == true));
    }

	private IEnumerator WorldBossTalk()
	{
        for (int i = 0; i < chats[SingletonSingle<WorldBossController>.s_Instance.worldBossDataContruct.currentBoss].scripts.Length; i++)
        {
            yield return StartCoroutine(characterChat[(int)chats[SingletonSingle<WorldBossController>.s_Instance.worldBossDataContruct.currentBoss].sequence[i]].DisplayText(chats[SingletonSingle<WorldBossController>.s_Instance.worldBossDataContruct.currentBoss].scripts[i]));
            yield return new WaitForSecondsRealtime(1);
        }
        for (int i = 0; i < characterChat.Length; i++)
        {
            characterChat[i].gameObject.SetActive(false);
        }
    }

	private IEnumerator CinematicSequence()
    {
        // The pause button stays hidden for the whole sequence and returns only after the boss is
        // set up.
        btnPause.SetActive(false);
        yield return StartCoroutine(ShakeCam());
        yield return StartCoroutine(FadingWarning());

        // boss spawn
        EnemyBoss boss = SingletonSingle<WorldBossController>.s_Instance.SpawnBoss();
        // The dialogue starts only once the boss reports its first move done.
        yield return new WaitUntil(() => boss.doneFirstMove);
        yield return StartCoroutine(WorldBossTalk());

        boss.InitBossSpecial();
        boss.doneAppear = true;
        // Cleared only at the end, so if the sequence is cut short the cinematic plays again on a
        // later run.
        PlayerPrefs.SetInt("newboss", 0);

        panelUseBoosters.SetActive(true);
        btnPause.SetActive(true);
    }
    #endregion
}
