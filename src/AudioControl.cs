/*
 * Plays clips on a fixed set of audio sources. An AudioType picks a source from listSource and a
 * Sound picks a clip from sound, both by enum value, so the order of each list must match its
 * enum. Nothing plays while Main.isPlayVoice is false.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AudioControl : MonoBehaviour
{
    public List<AudioSource> listSource = new List<AudioSource>();
    public List<AudioClip> sound = new List<AudioClip>();
    void Start()
    {
        // Registers with Main, then starts Eback1 on the EBack source.
        Main.SetData(this);
        PlaySound(AudioType.EBack, Sound.Eback1);
    }
    /// <summary>
    /// 不循环播放
    /// </summary>
    public void PlaySound(AudioType type, Sound num)
    {
        if (!Main.isPlayVoice)
        {
            return;
        }
        var audio = GetAudioSource(type);
        // A request within the first 0.05 seconds of a source's current playback is ignored, so
        // repeated calls in quick succession do not restart the clip.
        if (audio.isPlaying && audio.time < 0.05f)
        {
            return;
        }
        audio.clip = sound[(int)num];
        audio.Play();
    }
    /// <summary>
    /// 循环播放
    /// </summary>
    public void PlaySound(AudioType type, Sound num,bool isLoop,float value = 1.0f)
    {
        if (!Main.isPlayVoice)
        {
            return;
        }
        var audio = GetAudioSource(type);
        if (audio.isPlaying && audio.time < 0.05f)
        {
            return;
        }
        audio.clip = sound[(int)num];
        audio.Play();
        audio.loop = isLoop;
        audio.volume = value;

    }

    public void StopSound(AudioType type)
    {
        var audio = GetAudioSource(type);
        audio.Stop();
    }

    private AudioSource GetAudioSource(AudioType type)
    {
        return listSource[(int)type];
    }

    public AudioClip GetSound(Sound num)
    {
        return sound[(int)num];
    }

    public void MuteSound(AudioType type,bool b)
    {
        var audio = GetAudioSource(type);
        // True sets full volume and false silences the source; playback itself continues either
        // way.
        if (b)
        {
            audio.volume = 1;
        }
        else
        {
            audio.volume = 0;
        }
    }
}
