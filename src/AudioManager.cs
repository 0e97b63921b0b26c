using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Plays the music and sound effects, found by name, and mutes them.
/// </summary>
public class AudioManager : SingletonBase<AudioManager>
{
    public AudioMixer audioMixer;
    public AudioSource musicSource;
    public AudioSource fxSource;

    public AudioClip GetAudioClip(string clipName)
    {
        return Resources.Load<AudioClip>(clipName);
    }

    public void FXPlayOneShot(string clipName)
    {
        fxSource.PlayOneShot(GetAudioClip(clipName));
    }

    /// <summary>
    /// Plays one of the clips, picked at random, at a slightly random pitch when asked.
    /// </summary>
    public void PlayRandomFXOneShot(string[] clipNames, bool randomPitch = false)
    {
        fxSource.pitch = randomPitch ? Random.Range(0.9f, 1.1f) : 1f;
        PlayRandomFXOneShot(clipNames, 1f);
    }

    public void PlayRandomFXOneShot(string[] clipNames, float volume)
    {
        fxSource.PlayOneShot(GetAudioClip(clipNames[Random.Range(0, clipNames.Length)]), volume);
    }

    public void MuteMusic()
    {
        musicSource.mute = true;
    }

    public void UnMuteMusic()
    {
        musicSource.mute = false;
    }

    public void MuteFX()
    {
        fxSource.mute = true;
    }

    public void UnMuteFX()
    {
        fxSource.mute = false;
    }
}
