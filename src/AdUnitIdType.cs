/// <summary>
/// Names two kinds of ad unit identifier the code can tell apart.
/// </summary>
public enum AdUnitIdType
{
    Mopub,
    Hotwheels
}
