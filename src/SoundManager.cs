/*
 * Both settings are 0/1 flags that default to on, because a missing key reads as 1. One-shot
 * effects go through a shared source that can overlap clips. Looped effects take the flasher
 * source, which SetPlayerCarFlasherState starts and stops.
 */
using UnityEngine;

/// <summary>
/// Plays the clip serialized for each SoundEffect; the sound and music settings are kept.
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
    private const string SoundEnableKey = "SoundEnable";
    private const string MusicEnableKey = "MusicEnable";

    [SerializeField] private AudioSource _sfxSource = null;
    [SerializeField] private AudioSource _flasherSource = null;
    [SerializeField] private AudioSource _musicSource = null;
    [SerializeField] private AudioClip[] _clips = new AudioClip[0];

    public static bool IsSoundEnable
    {
        get
        {
            return PlayerPrefs.GetInt(SoundEnableKey, 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(SoundEnableKey, value ? 1 : 0);
        }
    }

    public static bool IsMusicEnable
    {
        get
        {
            return PlayerPrefs.GetInt(MusicEnableKey, 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(MusicEnableKey, value ? 1 : 0);
            // The setter is static, so it mutes the live music source only when a SoundManager
            // exists in the scene; otherwise Awake applies the stored value later.
            if (instance)
            {
                instance._musicSource.mute = !value;
            }
        }
    }

    private void Awake()
    {
        _musicSource.mute = !IsMusicEnable;
    }

    public void PlaySfx2D(SoundEffect effect, bool loop = false)
    {
        if (!IsSoundEnable)
        {
            return;
        }
        // The enum value is used as the array index, so _clips must be in SoundEffect order and
        // hold every entry.
        var clip = _clips[(int)effect];
        if (loop)
        {
            _flasherSource.clip = clip;
            _flasherSource.loop = true;
            _flasherSource.Play();
        }
        else
        {
            _sfxSource.PlayOneShot(clip);
        }
    }

    public void PlaySound(SoundEffect effect)
    {
        PlaySfx2D(effect);
    }

    public void SetPlayerCarFlasherState(bool enable)
    {
        if (enable)
        {
            PlaySfx2D(SoundEffect.PlayerCarFlasher, true);
        }
        else
        {
            // Stop is called even while sound is off, so turning the flasher off does not depend
            // on that setting.
            _flasherSource.Stop();
        }
    }
}
