// Stand-in for the Unity engine's UnityEngine.Random: one generator, seeded 0 by EngineHost.Reset so
// runs repeat exactly.
namespace UnityEngine;

public static class Random
{
    static System.Random generator = new System.Random(0);

    public static void InitState(int seed) => generator = new System.Random(seed);

    public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);

    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)(generator.Next(int.MaxValue) / (double)(int.MaxValue - 1)) * (maxInclusive - minInclusive);
}
