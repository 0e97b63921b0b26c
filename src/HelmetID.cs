public enum HelmetID
{
    /// <summary>
    /// None is -1, so the real helmets number from 0.
    /// </summary>
    None = -1,
    Cap,
    Bucket,
    Viking,
    Crown,
    Pumpkin,
    Chef,
    Knight,
    Astronaut,
    Cowboy
}
