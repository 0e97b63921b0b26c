/// <summary>
/// Holds the mission being played (the Time Attack mission asset).
/// </summary>
public class MissionManager : SingletonBase<MissionManager>
{
    public Mission Mission;
}
