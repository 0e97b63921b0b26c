// Stand-in for the Unity engine's UnityEngine.ParticleSystem: no particles are drawn, so Stop does nothing.
namespace UnityEngine;

public class ParticleSystem : Component
{
    public void Stop() { }
}
