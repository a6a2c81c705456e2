/*
 * Plays game audio from one scene-surviving instance that keeps separate AudioSources for one-shot
 * effects, background music, a looping effect, the player's firing loop, a spin loop and tank
 * movement. Init, run from Start, adds any missing sources, sets their volumes from BattleManager
 * and fills a clip table indexed by SoundType, which every clip lookup reads, so sound calls need
 * Start to have run first. Background music goes through a coroutine that takes the clip from
 * loaded asset bundles when the type has an asset name, or from the clip table otherwise, and
 * falls back to the MainMenu clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    /// <summary>
    /// Sized to SoundType.Count in Init; types with no entry in Clips stay null, and for a type
    /// listed twice the later entry wins.
    /// </summary>
    public AudioClip[] m_soundList;
    public AudioSource Audio_Tank_Moving;
    /// <summary>
    /// Private and not assigned anywhere else, so Init is what creates this source.
    /// </summary>
    AudioSource m_Sfx_Player_Shoot;
    public Sound[] Clips;
    public AudioSource m_SfxSource;
    public AudioSource m_BgMusic;
    public AudioSource m_SfxMusic;
    public AudioSource m_SpinLoop;

    // use general asset bundle
    public AssetBundleSound[] assetBundleLoadList;

    /// <summary>
    /// The four music lists are picked by road color in PlayBackgroundMusic.
    /// </summary>
    public SoundType[] listBGMMap1;

    public SoundType[] listBGMMap2;

    public SoundType[] listBGMMap3;

    public SoundType[] listBGMMap4;

    void Init()
    {
        Debug.Log("SoundManager Init.");

        if (this.m_SfxSource == null)
        {
            m_SfxSource = this.gameObject.AddComponent<AudioSource>();
        }
        if (this.m_BgMusic == null)
        {
            m_BgMusic = this.gameObject.AddComponent<AudioSource>();
        }
        if (this.m_SfxMusic == null)
        {
            m_SfxMusic = this.gameObject.AddComponent<AudioSource>();
        }
        if (this.m_Sfx_Player_Shoot == null)
        {
            m_Sfx_Player_Shoot = this.gameObject.AddComponent<AudioSource>();
        }
        if (this.m_SpinLoop == null)
        {
            m_SpinLoop = this.gameObject.AddComponent<AudioSource>();
        }
        // Reading BattleManager here means its instance has to exist by the time this Start runs.
        m_SfxSource.volume = BattleManager.Instance.GetValueSound();
        m_SfxMusic.volume = BattleManager.Instance.GetValueSound();
        m_BgMusic.volume = BattleManager.Instance.GetValueMusic();
        m_SpinLoop.volume = BattleManager.Instance.GetValueSound();
        m_soundList = new AudioClip[(int)SoundType.Count];
        for (int i = 0; i < Clips.Length; i++)
        {
            m_soundList[(int)Clips[i].type] = Clips[i].clip;

        }

    }
    void Awake()
    {
        // A second copy removes its whole GameObject and returns, so the first instance stays the
        // one every caller reaches.
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            Instance = this;
        }
        // Unity only keeps root objects across scene loads, so this is skipped when the manager
        // has a parent.
        if (this.transform.parent == null)
        {
            DontDestroyOnLoad(this.gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        Init();
        PlayMusic(SoundType.MainMenu, true);
    }

    AudioClip GetSoundByType(SoundType type)
    {
        // Returns null for a type with no clip.
        return m_soundList[(int)type];
    }
    public void PauseSound()
    {
        m_SfxSource.Pause();
    }
    public void StopSound()
    {
        m_SfxSource.Stop();
    }
    public void ResumeSound()
    {
        m_SfxSource.UnPause();
    }
    public void PlayOnShootRandom(SoundType type1, SoundType type2)
    {
        // The integer Random.Range excludes its maximum, so the +1 makes type2 possible: types 3
        // and 5 pick 3, 4 or 5. This relies on the wanted sounds being adjacent in SoundType
        // order.
        int randtype = Random.Range((int)type1, (int)type2 + 1);
        PlayOnShoot((SoundType)randtype);
    }
    public void PlayOnShoot(SoundType type)
    {
        AudioClip clip = GetSoundByType(type);
        if (clip != null)
        {
            // The volume is re-read on every one-shot, which also resets the tank movement volume
            // through SetSoundVolume.
            SetSoundVolume(BattleManager.Instance.GetValueSound());
            if (m_SfxSource != null)
            {
                m_SfxSource.PlayOneShot(clip);
            }
        }
    }
    public void SetSoundVolume(float value)
    {
        // Clamps into 0 to 1: 1.3 becomes 1 and -0.2 becomes 0.
        value = !(value < 0f) ? value : 0f;
        value = !(value > 1f) ? value : 1f;
        if (m_SfxSource != null)
        {
            m_SfxSource.volume = value;
            // The tank source is only updated when the effect source exists.
            Audio_Tank_Moving.volume = value;
        }
    }
    public void PauseMusic()
    {
        m_BgMusic.Pause();
    }
    public void ResumeMusic()
    {
        m_BgMusic.UnPause();
    }
    public void StopMusic()
    {
        m_BgMusic.Stop();
    }
    public void PlayTankEffect(bool play = true)
    {
        Audio_Tank_Moving.volume = BattleManager.Instance.GetValueSound();
        if (play)
        {
            Audio_Tank_Moving.Play();
        } 
        else
        {
            Audio_Tank_Moving.Stop();
        }
    }
    public void PlaySoundEffect_Crash()
    {
        // Picks Crash1 to Crash4 inclusive with equal chance, using the same +1 rule as
        // PlayOnShootRandom.
        int rand = Random.Range((int)SoundType.Crash1, (int)SoundType.Crash4 + 1);
        PlayOnShoot((SoundType)rand);
    }
    public void PlaySoundLoop(SoundType type)
    {
        AudioClip clip = GetSoundByType(type);
        // There is one looping effect source, so starting a new loop replaces the one already
        // playing.
        if (clip == null || m_SfxMusic == null)
            return;
        m_SfxMusic.loop = true;
        m_SfxMusic.clip = clip;
        m_SfxMusic.volume = BattleManager.Instance.GetValueSound();
        m_SfxMusic.Play();
    }
    public void PlayerFirePlay()
    {
        AudioClip clip = GetSoundByType(SoundType.PlayerShoot);
        m_Sfx_Player_Shoot.loop = true;
        m_Sfx_Player_Shoot.clip = clip;
        // The firing loop plays at half the effect volume, so a setting of 0.8 gives 0.4.
        m_Sfx_Player_Shoot.volume = BattleManager.Instance.GetValueSound() / 2f;
        m_Sfx_Player_Shoot.Play();
    }
    public void SpinMystery()
    {
        AudioClip clip = GetSoundByType(SoundType.Spin);
        m_SpinLoop.loop = true;
        m_SpinLoop.clip = clip;
        m_SpinLoop.volume = BattleManager.Instance.GetValueSound();
        m_SpinLoop.Play();
    }
    public void UpgradeVehicle()
    {
        SoundType typeRan;
        // Gives 0 to 3, one value for each of the four upgrade sounds.
        int random = Random.Range(0, 4);
        if (random == 0)
        {
            typeRan = SoundType.UpgradeVehicle1;
        }
        else if (random == 1)
        {
            typeRan = SoundType.UpgradeVehicle2;
        }
        else if (random == 2)
        {
            typeRan = SoundType.UpgradeVehicle3;
        }
        else
        {
            typeRan = SoundType.UpgradeVehicle4;
        }
        PlayOnShoot(typeRan);
    }
    public void StopSpinLoop()
    {
        if (m_SpinLoop == null)
            return;
        m_SpinLoop.Stop();
    }
    public void PlayerFireStop()
    {
        if (m_Sfx_Player_Shoot == null)
            return;
        m_Sfx_Player_Shoot.Stop();
    }
    public void StopSoundLoop()
    {
        if (m_SfxMusic == null)
            return;
        m_SfxMusic.Stop();
    }
    public void PauseSoundLoop()
    {
        if (m_SfxMusic == null)
            return;
        m_SfxMusic.Pause();
    }
    public void ResumeSoundLoop()
    {
        if (m_SfxMusic == null)
            return;
        m_SfxMusic.UnPause();
    }
    public void TankMovingStop()
    {
        Audio_Tank_Moving.Stop();
    }
    public void SetMusicVolume(float value)
    {
        value = !(value < 0f) ? value : 0f;
        value = !(value > 1f) ? value : 1f;
        m_BgMusic.volume = value;
    }
    public void StopAll()
    {
        // One-shot effects and the spin loop are not stopped here.
        PlayerFireStop();
        StopMusic();
        StopSoundLoop();
        TankMovingStop();
    }

    public void PlayDefaultBGM()
    {
    }
    public void PlayBackgroundMusic()
    {
        // The comparisons follow RoadEnum declaration order, and each bound is inclusive. Every
        // list needs at least one entry, because Random.Range(0, 0) returns 0, which would index
        // past an empty array.
        if (BattleManager.Instance.CurrentRoadColor <= RoadEnum.Red_4)
        {
            int index = Random.Range(0, listBGMMap1.Length);
            PlayMusic(listBGMMap1[index], true);
        }
        else if (BattleManager.Instance.CurrentRoadColor <= RoadEnum.BlueViolet_1)
        {
            int index = Random.Range(0, listBGMMap2.Length);
            PlayMusic(listBGMMap2[index], true);
        }
        else if (BattleManager.Instance.CurrentRoadColor <= RoadEnum.DarkGray_1)
        {
            int index = Random.Range(0, listBGMMap3.Length);
            PlayMusic(listBGMMap3[index], true);
        }
        else
        {
            int index = Random.Range(0, listBGMMap4.Length);
            PlayMusic(listBGMMap4[index], true);
        }
    }


    // ############# AssetBundle ##############

        string GetAssetName(SoundType type)
    {
        // The first entry matching the type wins; an empty string means no entry, which Play takes
        // as the signal to use the clip table instead.
        for (int i = 0; i < this.assetBundleLoadList.Length; i++)
        {
            if (type == assetBundleLoadList[i].type)
            {
                return assetBundleLoadList[i].assetName;
            }
        }
        return string.Empty;
    }
    AudioClip GetClipFromAssetbundle(string assetname)
    {
        // Searches the Bgm1 bundle first, then Bgm2. A name match that is not an AudioClip returns
        // null at once rather than continuing the search.
        AssetBundleInGame assetBundle = SingletonTemplate<AssetBundleManager>.Instance.assetBundleInGame[(int)AssetBundleType.Bgm1];

        for (int i = 0; i < assetBundle.objectList.Count; i++)
        {
            if (assetBundle.objectList[i].name == assetname)
            {
                return assetBundle.objectList[i] as AudioClip;
            }
        }
        assetBundle = SingletonTemplate<AssetBundleManager>.Instance.assetBundleInGame[(int)AssetBundleType.Bgm2];

        for (int i = 0; i < assetBundle.objectList.Count; i++)
        {
            if (assetBundle.objectList[i].name == assetname)
            {
                return assetBundle.objectList[i] as AudioClip;
            }
        }


        return null;
    }

    IEnumerator Play(SoundType type, bool loop = true)
    {
        // The source stays disabled while its clip is swapped, and is enabled again only after a
        // frame has ended.
        m_BgMusic.enabled = false;
        m_BgMusic.loop = loop;
        SetMusicVolume(BattleManager.Instance.GetValueMusic());

        string assetname = GetAssetName(type);
        if (assetname != string.Empty)
        {
            // use assetbundle
            AudioClip myClip = GetClipFromAssetbundle(assetname);
            m_BgMusic.clip = myClip;
        }
        else
        {
            // attach directly from prefab
             m_BgMusic.clip = GetSoundByType(type);

        }
 
        // A missing clip falls back to the MainMenu clip; if that is missing too, the warning is
        // logged and the coroutine ends with the source still disabled.
        if (m_BgMusic.clip == null)
        {
            m_BgMusic.clip = GetSoundByType(SoundType.MainMenu);
        }
        if (m_BgMusic.clip == null)
        {
            Debug.LogWarning(type + " not found.");
            yield break;
        }
        yield return new WaitForEndOfFrame();
        m_BgMusic.enabled = true;
        yield return new WaitForEndOfFrame();
        // Play is retried once per frame until the source reports that it is playing.
        while (!m_BgMusic.isPlaying)
        {
            m_BgMusic.Play();
            yield return new WaitForEndOfFrame();
        }
    }

    public void PlayMusic(SoundType type, bool loop = true)
    {
        // Each call starts a new coroutine without stopping one already running, so two quick
        // calls can both set the clip.
        StartCoroutine(Play(type, loop));
    }
}
