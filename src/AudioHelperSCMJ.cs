/*
 * Plays the mahjong table's music and sounds through AudioSources on the objects the callers give.
 * A clip name is "<folder>/<file>" (e.g. "Effect/dingque.ogg", "Music/bg01.ogg"): the folder is the
 * mahjong sound bundle it is loaded from, the file the asset. The three switches of the settings
 * panel (music, sound effects, slot-game sounds) are kept in PlayerPrefs, on by default; PlayAudio
 * follows the effect switch and PlayAudio2 the slot-game switch.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AudioHelperSCMJ
{
    private const string MUSIC_STATE = "SCMJ_MUSIC_STATE";
    private const string AUDIO_STATE = "SCMJ_AUDIO_STATE";
    private const string AUDIO2_STATE = "SCMJ_AUDIO2_STATE";

    private static AudioHelperSCMJ instance;

    /// <summary>
    /// Kept across scenes; the click sound plays on it.
    /// </summary>
    private GameObject soundObject;
    /// <summary>
    /// The music source PlayMuisc last started, switched by setMusicState.
    /// </summary>
    private AudioSource currentMusic;
    private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    public static AudioHelperSCMJ getInstance()
    {
        if (instance == null)
        {
            instance = new AudioHelperSCMJ();
            instance.soundObject = new GameObject("AudioHelperSCMJ");
            GameObject.DontDestroyOnLoad(instance.soundObject);
        }
        return instance;
    }

    public bool getMusicState()
    {
        return PlayerPrefs.GetInt(MUSIC_STATE, 1) == 1;
    }

    public bool getEffectState()
    {
        return PlayerPrefs.GetInt(AUDIO_STATE, 1) == 1;
    }

    public bool getEffectState2()
    {
        return PlayerPrefs.GetInt(AUDIO2_STATE, 1) == 1;
    }

    /// <summary>
    /// Turning music off stops the current music; turning it on starts it again.
    /// </summary>
    public void setMusicState(bool state)
    {
        PlayerPrefs.SetInt(MUSIC_STATE, state ? 1 : 0);
        PlayerPrefs.Save();
        if (currentMusic != null)
        {
            if (state)
            {
                currentMusic.Play();
            }
            else
            {
                currentMusic.Stop();
            }
        }
    }

    public void setAudioState(bool state)
    {
        PlayerPrefs.SetInt(AUDIO_STATE, state ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void setAudioState2(bool state)
    {
        PlayerPrefs.SetInt(AUDIO2_STATE, state ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Puts the music on the object's first AudioSource (added when it has none) and remembers it as
    /// the current music. With music switched off the source is set up but not started.
    /// </summary>
    public void PlayMuisc(GameObject obj, string clipName, bool loop, float volume)
    {
        AudioSource source = obj.GetComponent<AudioSource>();
        if (source == null)
        {
            source = obj.AddComponent<AudioSource>();
        }
        if (currentMusic != null && currentMusic != source)
        {
            currentMusic.Stop();
        }
        source.Stop();
        source.clip = LoadClip(clipName);
        source.loop = loop;
        source.volume = volume;
        currentMusic = source;
        if (getMusicState())
        {
            source.Play();
        }
    }

    /// <summary>
    /// Plays a sound effect on obj. replace cuts what obj is playing and reuses its source; without
    /// it the sound goes on an idle source of obj (one is added when all are busy), so a sound
    /// already playing there goes on. followSwitch skips the sound while effects are switched off.
    /// </summary>
    public void PlayAudio(GameObject obj, string clipName, bool loop, float volume, bool replace, bool followSwitch)
    {
        if (followSwitch && !getEffectState())
        {
            return;
        }
        Play(obj, clipName, loop, volume, replace);
    }

    /// <summary>
    /// Same as PlayAudio for the slot-game sounds, which follow their own switch.
    /// </summary>
    public void PlayAudio2(GameObject obj, string clipName, bool loop, float volume, bool replace, bool followSwitch)
    {
        if (followSwitch && !getEffectState2())
        {
            return;
        }
        Play(obj, clipName, loop, volume, replace);
    }

    /// <summary>
    /// Stops every sound playing on obj.
    /// </summary>
    public void StopAudio(GameObject obj)
    {
        foreach (AudioSource source in obj.GetComponents<AudioSource>())
        {
            source.Stop();
        }
    }

    /// <summary>
    /// Button click sound, "Effect/<name>.ogg".
    /// </summary>
    public void PlayOnClickAudio(string name)
    {
        PlayAudio(soundObject, "Effect/" + name + ".ogg", false, 1f, true, true);
    }

    private void Play(GameObject obj, string clipName, bool loop, float volume, bool replace)
    {
        AudioSource source = null;
        AudioSource[] sources = obj.GetComponents<AudioSource>();
        if (replace)
        {
            if (sources.Length > 0)
            {
                source = sources[0];
                source.Stop();
            }
        }
        else
        {
            foreach (AudioSource item in sources)
            {
                if (!item.isPlaying)
                {
                    source = item;
                    break;
                }
            }
        }
        if (source == null)
        {
            source = obj.AddComponent<AudioSource>();
        }
        source.clip = LoadClip(clipName);
        source.loop = loop;
        source.volume = volume;
        source.Play();
    }

    /// <summary>
    /// Loads a clip once and keeps it: the folder of the name is the bundle, the file the asset.
    /// </summary>
    private AudioClip LoadClip(string clipName)
    {
        AudioClip clip;
        if (!clips.TryGetValue(clipName, out clip))
        {
            string bundle = Path.GetDirectoryName(clipName).Replace('\\', '/');
            clip = BYResourceManager.LoadAsset(bundle, Path.GetFileName(clipName), false, typeof(AudioClip)) as AudioClip;
            clips[clipName] = clip;
        }
        return clip;
    }
}
