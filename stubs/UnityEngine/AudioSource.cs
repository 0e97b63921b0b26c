// Stand-in for the Unity engine's UnityEngine.AudioSource: nothing sounds; PlayOneShot logs the clip.
using UnityEngine.Audio;

namespace UnityEngine;

public class AudioSource : Behaviour
{
    public float pitch = 1f;
    public bool mute;
    public AudioMixerGroup outputAudioMixerGroup;

    public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

    public void PlayOneShot(AudioClip clip, float volumeScale)
    {
        Debug.Log(clip == null ? "Error: PlayOneShot was called with a null AudioClip." : (mute ? "Sound (muted): " : "Sound: ") + clip.name);
    }
}
