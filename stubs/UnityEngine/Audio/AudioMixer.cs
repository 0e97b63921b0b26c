// Stand-in for the Unity engine's UnityEngine.Audio.AudioMixer and AudioMixerGroup: a mixer answers
// FindMatchingGroups with one group of that name, made on first asking.
using System.Collections.Generic;

namespace UnityEngine.Audio;

public class AudioMixer : Object
{
    readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();

    public AudioMixerGroup[] FindMatchingGroups(string subPath)
    {
        if (!groups.TryGetValue(subPath, out AudioMixerGroup g)) groups[subPath] = g = new AudioMixerGroup { name = subPath };
        return new[] { g };
    }
}

public class AudioMixerGroup : Object
{
}
