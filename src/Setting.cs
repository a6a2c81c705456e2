/*
 * Settings panel that keeps the sound and music volumes in step across sliders, on/off toggles and
 * their check graphics, and saves the random road option. Volumes are read from and written to
 * BattleManager and applied through SoundManager. A toggle sets its slider to 0 or 1, and the
 * slider path then derives the toggle again from the stored volume. Touch-down flags make the
 * toggle handlers do nothing while set.
 */
using UnityEngine;
using UnityEngine.UI;

public class Setting : MonoBehaviour
{

    public Slider SliderSound;
    public Slider SliderMusic;

    public Toggle ToggleSound;
    public Toggle ToggleMusic;
    public Toggle ToggleRandomRoad;

    public GameObject SoundBg;
    public GameObject SoundCheck;

    public GameObject MusicBg;
    public GameObject MusicCheck;

    public static Setting Instance;
    public static Setting GetInstance { get { return Instance; } }

    private bool mMusicTouchDown;
    private bool mSoundTouchDown;

    public Animator myAnim;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        mMusicTouchDown = false;
        mSoundTouchDown = false;

        if (SliderSound != null)
        {
            SliderSound.value = BattleManager.Instance.GetValueSound();
        }

        if (SliderMusic != null)
        {
            SliderMusic.value = BattleManager.Instance.GetValueMusic();
        }

        UpdateToggleMusic();
        UpdateToggleSound();

        ToggleRandomRoad.isOn = Profile.Instance.RandomRoad;
    }

    public void SetRandomRoad()
    {
        Profile.Instance.RandomRoad = ToggleRandomRoad.isOn;
        if (ToggleRandomRoad.isOn)
        {
            // Stored as 1 or 0 under "RoadRandom", alongside the in-memory flag.
            Profile.Instance.Save("RoadRandom", 1);
        }
        else
        {
            Profile.Instance.Save("RoadRandom", 0);
        }

    }

    public void Hide()
    {
        // Closing runs through the animator's "state" bool rather than by deactivating the object.
        myAnim.SetBool("state", false);
    }

    void UpdateToggleMusic()
    {
        float VolumeMusic = BattleManager.Instance.GetValueMusic();
        // Any volume above zero counts as on, so 0.3 turns the toggle on.
        ToggleMusic.isOn = VolumeMusic > 0 ? true : false;
        CheckSpriteToggleMusic(VolumeMusic);
    }

    void UpdateToggleSound()
    {
        float VolumeSound = BattleManager.Instance.GetValueSound();
        ToggleSound.isOn = VolumeSound > 0 ? true : false;
        CheckSpriteToggleSound(VolumeSound);
    }

    public void BtnClose()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.MenuTrasitionOut);

        Hide();
    }

    public void SetVolumeSound()
    {
        SoundManager.Instance.SetSoundVolume(SliderSound.value);
        BattleManager.Instance.SetValueSound(SliderSound.value, true);

        // UpdateToggleSound reads the volume back from BattleManager afterwards, so the toggle
        // follows whatever value it stored.
        UpdateToggleSound();
    }

    public void SetVolumeMusic()
    {
        SoundManager.Instance.SetMusicVolume(SliderMusic.value);
        BattleManager.Instance.SetValueMusic(SliderMusic.value, true);

        UpdateToggleMusic();
    }

    public void TurnOnOffMusic()
    {
        // Does nothing between MusicTouchDown and MusicTouchUp. Assigning ToggleMusic.isOn in
        // UpdateToggleMusic raises the toggle's onValueChanged when the value flips, and this flag
        // can keep that change from resetting the slider to 0 or 1.
        if (mMusicTouchDown)
            return;

        SoundManager.Instance.PlayOnShoot(SoundType.Click);

        // Toggle on maps to full volume 1.0 and off to 0.0; the previous slider level is not kept.
        float valueMusic = ToggleMusic.isOn == true ? 1.0f : 0.0f;
        SliderMusic.value = valueMusic;
        SetVolumeMusic();

        CheckSpriteToggleMusic(valueMusic);

    }

    public void TurnOnOffSound()
    {
        if (mSoundTouchDown)
            return;

        SoundManager.Instance.PlayOnShoot(SoundType.Click);

        float valueSound = ToggleSound.isOn == true ? 1.0f : 0.0f;
        SliderSound.value = valueSound;
        SetVolumeSound();

        CheckSpriteToggleSound(valueSound);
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
        // Exactly zero shows the unchecked background; any other value shows the check mark.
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
}
