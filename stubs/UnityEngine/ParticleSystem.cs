// Stand-in for the Unity engine's UnityEngine.ParticleSystem (playing state only).
namespace UnityEngine;

public class ParticleSystem : Component
{
    public bool isPlaying { get; private set; } = true;

    public void Stop() { isPlaying = false; }
}
