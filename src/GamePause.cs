/*
 * Pause panel: on enable it loads the stored sound and music levels into the sliders and toggles,
 * and each later slider or toggle change goes both to SoundManager and to BattleManager's stored
 * values. The toggles work as on/off switches that force their slider to 1 or 0, but they do
 * nothing while that slider's touch flag is set. Resuming first runs a 3-second on-screen count
 * timed in real time, because ShowGamePause sets Time.timeScale to 0. Only then does it clear the
 * pause and resume audio.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GamePause : MonoBehaviour
{
    public Slider SliderSound;
    public Slider SliderMusic;
    public Toggle ToggleSound;
    public Toggle ToggleMusic;
    public GameObject SoundBg;
    public GameObject SoundCheck;
    public GameObject MusicBg;
    public GameObject MusicCheck;
    public Animator myAnimator;
    public Text txtCountWait;

    private bool mMusicTouchDown = false;
    private bool mSoundTouchDown = false;

    /// <summary>
    /// Set in Awake, so Instance is null until this panel has woken, and a later instance replaces
    /// it.
    /// </summary>
    private static GamePause instance = null;
    public static GamePause Instance
    {
        get
        {
            return instance;
        }
    }
    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        UITopPlayerInfo.s_Instance.gameObject.SetActive(true);
        // Touch flags are cleared so a touch still held when the panel last closed can't keep the
        // toggle handlers blocked.
        mMusicTouchDown = false;
        mSoundTouchDown = false;
        if (SliderSound != null)
        {
            // Sliders start from BattleManager's stored levels, not from SoundManager.
            SliderSound.value = BattleManager.Instance.GetValueSound();
        }

        if (SliderMusic != null)
        {
            SliderMusic.value = BattleManager.Instance.GetValueMusic();
        }
        UpdateToggleMusic();
        UpdateToggleSound();
        if (!Profile.Instance.IsRemoveAds)
        {
            Plugin.AdmobController.instance.ShowNativeExpress();
        }
    }

    void UpdateToggleMusic()
    {
        if (ToggleMusic != null)
        {
            // The toggle follows the slider, but the check sprite follows BattleManager's stored
            // level; the two agree once SetVolumeMusic has stored the slider value.
            ToggleMusic.isOn = (SliderMusic.value > 0) ? true : false;
            float valueMusicIn = BattleManager.Instance.GetValueMusic();
            CheckSpriteToggleMusic(valueMusicIn);
        }
    }

    void UpdateToggleSound()
    {
        if (ToggleSound != null)
        {
            ToggleSound.isOn = (SliderSound.value > 0) ? true : false;
            float valueSoundIn = BattleManager.Instance.GetValueSound();
            CheckSpriteToggleSound(valueSoundIn);
        }
    }

    public void BtnResume()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.MenuTrasitionOut);
        // Only the sound and the "Hide" animation run here; the game stays paused until ResumeGame
        // runs at the end of CountWait.
        myAnimator.Play("Hide");
    }

    void ResumeGame()
    {
        gameObject.SetActive(false);
        BattleManager.Instance.IsPause = false;
        SoundManager.Instance.ResumeMusic();
        SoundManager.Instance.ResumeSoundLoop();
        Plugin.AdmobController.instance.HideNativeExpress();
    }

    public void BtnRestart()
    {
        // ShowGamePause sets timeScale to 0, so it is restored before the pools, battle, player
        // and enemies are reset.
        Time.timeScale = 1;
        PoolManager.Instance.ResetAll();
        BattleManager.Instance.Init();
        PlayerController.Instance.Init();
        EnemyGenerator.Instance.ResetGame();
        gameObject.SetActive(false);
    }

    public void BtnGoHome()
    {
        BattleManager.Instance.ResetAll();
        SoundManager.Instance.PlayMusic(SoundType.MainMenu);
        NotifyInfo.Instance.LoadScene(SceneName.MainMenu);
    }
    public void SetVolumeSound()
    {
        if (SliderSound != null)
        {
            // The level goes to SoundManager for playback and to BattleManager, which OnEnable
            // reads back next time.
            SoundManager.Instance.SetSoundVolume(SliderSound.value);
            BattleManager.Instance.SetValueSound(SliderSound.value);
        }
        UpdateToggleSound();
    }

    public void SetVolumeMusic()
    {
        if (SliderMusic != null)
        {
            SoundManager.Instance.SetMusicVolume(SliderMusic.value);
            BattleManager.Instance.SetValueMusic(SliderMusic.value);

        }
        UpdateToggleMusic();
    }
    public void TurnOnOffMusic()
    {
        // While a music slider touch is held (MusicTouchDown), toggle changes are ignored, so the
        // slider is not forced to 0 or 1 mid-touch.
        if (mMusicTouchDown)
            return;
        if (ToggleMusic != null && SliderMusic != null)
        {
            // On maps to full volume 1 and off to 0; e.g. switching music off sets the slider to 0
            // and shows MusicBg.
            float valueMusicIn = ToggleMusic.isOn ? 1 : 0;
            SliderMusic.value = valueMusicIn;
            SoundManager.Instance.SetMusicVolume(SliderMusic.value);
            BattleManager.Instance.SetValueMusic(SliderMusic.value);
            CheckSpriteToggleMusic(SliderMusic.value);
        }
    }

    public void TurnOnOffSound()
    {
        // Same guard and 1-or-0 mapping as TurnOnOffMusic, for sound.
        if (mSoundTouchDown)
            return;
        if (ToggleSound != null && SliderSound != null)
        {
            float valueSoundIn = ToggleSound.isOn ? 1 : 0;
            SliderSound.value = valueSoundIn;
            SoundManager.Instance.SetSoundVolume(SliderSound.value);
            BattleManager.Instance.SetValueSound(SliderSound.value);
            CheckSpriteToggleSound(SliderSound.value);
        }
    }

    public void MusicTouchUp()
    {
        mMusicTouchDown = false;
    }

    public void SoundTouchUp()
    {
        mSoundTouchDown = false;
    }

    public void MusicTouchDown()
    {
        mMusicTouchDown = true;
    }

    public void SoundTouchDown()
    {
        mSoundTouchDown = true;
    }

    private void CheckSpriteToggleSound(float valueSoundIn)
    {
        // Only exactly 0 counts as off: 0 shows the Bg object, any other value, even 0.01, shows
        // the check.
        if (valueSoundIn == 0)
        {
            SoundBg.SetActive(true);
            SoundCheck.SetActive(false);
        }
        else
        {
            SoundBg.SetActive(false);
            SoundCheck.SetActive(true);
        }
    }

    private void CheckSpriteToggleMusic(float valueMusicIn)
    {
        if (valueMusicIn == 0)
        {
            MusicBg.SetActive(true);
            MusicCheck.SetActive(false);
        }
        else
        {
            MusicBg.SetActive(false);
            MusicCheck.SetActive(true);
        }
    }

    public void PlayMusicBackground()
    {
        // Integer Random.Range excludes the max, so rd is 0 or 1 and each track is picked about
        // half the time.
        int rd = Random.Range(0, 2);
        if (rd == 0)
        {
            SoundManager.Instance.PlayMusic(SoundType.InGame);
        }
        else
        {
            SoundManager.Instance.PlayMusic(SoundType.BgMusic);
        }
    }

    IEnumerator WaitForRealSeconds(float time)
    {
        // Measured with realtimeSinceStartup, so the wait still ends while Time.timeScale is 0.
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }

    public void ShowTimeCountWait()
    {
        StartCoroutine(CountWait());
    }

    /// <summary>
    /// Counts 3, 2, 1 on screen, then resumes. Each pass lasts a frame and takes off that frame's
    /// real time, so the count takes 3 s and the shown number drops every second.
    /// </summary>
    IEnumerator CountWait()
    {
        // The top player info bar is hidden during the count only when a run is in play; OnEnable
        // shows it again the next time the panel opens.
        if (PlayerController.Instance.IsPlay)
        {
            UITopPlayerInfo.s_Instance.gameObject.SetActive(false);
        }
        // timeShow is the number on screen, countTime the total left and countWait the time to the
        // next drop.
        int timeShow = 3;
        float countTime = 3f;
        float countWait = 1f;
        txtCountWait.text = timeShow.ToString();
        txtCountWait.gameObject.SetActive(true);
        while (countTime > 0)
        {
            countTime -= Time.unscaledDeltaTime;
            countWait -= Time.unscaledDeltaTime;
            if (countWait <= 0)
            {
                countWait = 1f;
                timeShow--;
                txtCountWait.text = timeShow.ToString();
            }
            yield return StartCoroutine(WaitForRealSeconds(0.001f));
        }
        txtCountWait.gameObject.SetActive(false);
        // The number is hidden before ResumeGame deactivates the panel.
        ResumeGame();
    }
}
