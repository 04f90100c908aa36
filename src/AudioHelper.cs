/*
 * Plays the fishing app's music and sound effects. Clips are loaded by name from the Sounds bundle
 * (the game's own, or with isCommon the one the fishing games share) and kept. Music plays on an
 * AudioSource of the object it is given (Global's persistent object, its boss and frenzy
 * children); short effects play as one-shots on the persistent "effectSound" object. The music
 * and sound switches are kept in PlayerPrefs (0 means on, the default) and are obeyed by every
 * play: a switched-off kind still gets its source and clip set, but nothing starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioHelper
{
    private static AudioHelper instance;

    private static readonly string MUSIC_STATE = "MUSIC_STATE";
    private static readonly string AUDIO_STATE = "AUDIO_STATE";
    private static readonly string AUDIO_VOLUME = "AUDIO_VOLUME";
    private const string SOUND_BUNDLE = "Sounds";

    /// <summary>
    /// The object whose AudioSource plays the effects; made (and kept across scenes) on first use.
    /// </summary>
    public GameObject effectSound;

    private AudioSource currentMusic;
    private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    public static AudioHelper getInstance()
    {
        if (instance == null)
        {
            instance = new AudioHelper();
        }
        return instance;
    }

    public bool getMusicState()
    {
        return PlayerPrefs.GetInt(MUSIC_STATE, 0) == 0;
    }

    public bool getEffectState()
    {
        return PlayerPrefs.GetInt(AUDIO_STATE, 0) == 0;
    }

    /// <summary>
    /// Switches music on or off; the current music stops or starts again at once.
    /// </summary>
    public void setMusicState(bool state)
    {
        PlayerPrefs.SetInt(MUSIC_STATE, state ? 0 : 1);
        if (currentMusic != null)
        {
            if (state)
            {
                if (!currentMusic.isPlaying)
                    currentMusic.Play();
            }
            else
            {
                currentMusic.Stop();
            }
        }
    }

    /// <summary>
    /// Switches sound effects on or off; switching off stops the effects sounding now.
    /// </summary>
    public void setAudioState(bool state)
    {
        PlayerPrefs.SetInt(AUDIO_STATE, state ? 0 : 1);
        if (!state)
        {
            StopPlayAudio();
        }
    }

    /// <summary>
    /// The volume (0..1) effects play at from now on.
    /// </summary>
    public void SetAudioVolume(float volume)
    {
        PlayerPrefs.SetFloat(AUDIO_VOLUME, Mathf.Clamp01(volume));
    }

    public void StopPlayAudio()
    {
        if (effectSound != null)
        {
            foreach (AudioSource source in effectSound.GetComponents<AudioSource>())
            {
                source.Stop();
            }
        }
    }

    /// <summary>
    /// Plays clip name from bundle szBundle on go as its music, makes it the current music and
    /// returns its source. isEffect makes it obey the sound switch instead of the music switch.
    /// </summary>
    public AudioSource PlayMuisc(GameObject go, string name, bool isLoop, bool isPlay, bool isEffect, float volume, string szBundle)
    {
        AudioSource source = setSource(go, getClip(szBundle, name, false), isLoop, volume);
        SetCurrentMusic(source);
        if (isPlay && (isEffect ? getEffectState() : getMusicState()))
        {
            source.Play();
        }
        return source;
    }

    public void SetCurrentMusic(AudioSource source)
    {
        currentMusic = source;
    }

    /// <summary>
    /// Plays clip name of the Sounds bundle (the shared one with isCommon) on go's own source.
    /// </summary>
    public AudioSource PlayAudio(GameObject go, string name, bool isLoop, bool isPlay, bool isEffect, float volume, bool isCommon)
    {
        AudioSource source = setSource(go, getClip(SOUND_BUNDLE, name, isCommon), isLoop, volume);
        if (isPlay && (isEffect ? getEffectState() : getMusicState()))
        {
            source.Play();
        }
        return source;
    }

    public void PlayOnClickAudio(string name)
    {
        PlayEffectSound(name, true, 1f);
    }

    /// <summary>
    /// Plays a short effect once (from the shared Sounds bundle with isCommon).
    /// </summary>
    public void PlayEffectSound(string name, bool isCommon = false, float volume = 1f)
    {
        if (!getEffectState() || string.IsNullOrEmpty(name))
        {
            return;
        }
        AudioClip clip = getClip(SOUND_BUNDLE, name, isCommon);
        if (clip == null)
        {
            return;
        }
        if (effectSound == null)
        {
            effectSound = new GameObject("effectSound");
            Object.DontDestroyOnLoad(effectSound);
        }
        AudioSource source = effectSound.GetComponent<AudioSource>();
        if (source == null)
        {
            source = effectSound.AddComponent<AudioSource>();
        }
        source.PlayOneShot(clip, volume * PlayerPrefs.GetFloat(AUDIO_VOLUME, 1f));
    }

    /// <summary>
    /// An effect of the running game's own sounds.
    /// </summary>
    public void PlayGameSound(string name, float volume = 1f)
    {
        PlayEffectSound(name, false, volume);
    }

    private AudioSource setSource(GameObject go, AudioClip clip, bool isLoop, float volume)
    {
        AudioSource source = go.GetComponent<AudioSource>();
        if (source == null)
        {
            source = go.AddComponent<AudioSource>();
        }
        source.Stop();
        source.clip = clip;
        source.loop = isLoop;
        source.volume = volume;
        return source;
    }

    private AudioClip getClip(string szBundle, string name, bool isCommon)
    {
        string key = (isCommon ? "common/" : "game/") + szBundle + "/" + name;
        AudioClip clip;
        if (!clips.TryGetValue(key, out clip) || clip == null)
        {
            clip = BYResourceManager.LoadAsset(szBundle, name, isCommon, typeof(AudioClip)) as AudioClip;
            clips[key] = clip;
        }
        return clip;
    }
}
