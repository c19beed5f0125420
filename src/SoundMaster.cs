using UnityEngine;
using System.Collections;

/// <summary>
/// The game's sound manager: one object in _MainMenu, tagged SoundMaster and kept across scenes.
/// A later _MainMenu's copy takes over only once the old one has been destroyed. The BGM and SFX
/// switches are saved, so they survive a restart.
/// </summary>
public class SoundMaster : MonoBehaviour
{
    public static SoundMaster me;
    public static bool bgmOn = true;
    public static bool sfxOn = true;

    public AudioSource bgm;
    public AudioSource sfx;
    public AudioSource jingle;
    public AudioSource badge;

    // Effects by index, 0 to 41.
    public AudioClip[] sound;
    public AudioClip menuMusic, levelMusic, creditsMusic, carEnter, badgeTune;
    // Win tunes by stars, 0 to 3.
    public AudioClip[] winTune;

    public float musicVolume = 1f;
    public float duckedVolume = 0.2f;
    public float turboPitch = 1.25f;

    void Awake()
    {
        if (me != null && me != this)
        {
            Destroy(gameObject);
            return;
        }
        me = this;
        DontDestroyOnLoad(gameObject);
        bgmOn = PlayerPrefs.GetInt("bgmOn", 1) == 1;
        sfxOn = PlayerPrefs.GetInt("sfxOn", 1) == 1;
        SoundCheck();
        BackToMenu();
    }

    void SoundCheck()
    {
        bgm.mute = !bgmOn;
        sfx.mute = jingle.mute = badge.mute = !sfxOn;
    }

    public void PlaySound(int num)
    {
        PlaySound(num, 1f);
    }

    public void PlaySound(int num, float volume)
    {
        sfx.pitch = 1;
        sfx.PlayOneShot(sound[num], volume);
    }

    public void PlayDynamic(int num, float pitch)
    {
        sfx.pitch = pitch;
        sfx.PlayOneShot(sound[num]);
    }

    public void PlayCarEnter()
    {
        sfx.pitch = 1;
        sfx.PlayOneShot(carEnter);
    }

    void PlayMusic(AudioClip track)
    {
        bgm.pitch = 1;
        bgm.volume = musicVolume;
        if (bgm.clip == track && bgm.isPlaying) return;
        bgm.clip = track;
        bgm.loop = true;
        bgm.Play();
    }

    /// <summary>Menu music, for the menus and the level map.</summary>
    public void BackToMenu()
    {
        PlayMusic(menuMusic);
    }

    /// <summary>Level music.</summary>
    public void SwitchTracks()
    {
        PlayMusic(levelMusic);
    }

    public void Credits()
    {
        PlayMusic(creditsMusic);
    }

    /// <summary>The win tune for the stars earned; the music is ducked under it.</summary>
    public void PlayWin(int stars)
    {
        jingle.clip = winTune[Mathf.Clamp(stars, 0, winTune.Length - 1)];
        jingle.Play();
        DuckBGM();
    }

    public void KillWin()
    {
        jingle.Stop();
    }

    public void PlayBadge()
    {
        badge.clip = badgeTune;
        badge.Play();
    }

    public void EndBadge()
    {
        badge.Stop();
    }

    public void DuckBGM()
    {
        bgm.volume = duckedVolume;
    }

    public void UnduckBGM()
    {
        bgm.volume = musicVolume;
    }

    public void KillBGM()
    {
        bgm.Pause();
    }

    public void ResumeBGM()
    {
        bgm.UnPause();
    }

    public void ToggleBGM()
    {
        bgmOn = !bgmOn;
        PlayerPrefs.SetInt("bgmOn", bgmOn ? 1 : 0);
        SoundCheck();
    }

    public void ToggleSFX()
    {
        sfxOn = !sfxOn;
        PlayerPrefs.SetInt("sfxOn", sfxOn ? 1 : 0);
        SoundCheck();
    }

    // Turbo: the music's pitch follows the doubled game speed over half a second of real time.
    IEnumerator SpeedUp()
    {
        StopCoroutine("SpeedDown");
        while (bgm.pitch < turboPitch)
        {
            bgm.pitch = Mathf.Min(turboPitch, bgm.pitch + Time.unscaledDeltaTime * 2 * (turboPitch - 1));
            yield return null;
        }
    }

    IEnumerator SpeedDown()
    {
        StopCoroutine("SpeedUp");
        while (bgm.pitch > 1)
        {
            bgm.pitch = Mathf.Max(1, bgm.pitch - Time.unscaledDeltaTime * 2 * (turboPitch - 1));
            yield return null;
        }
    }
}
