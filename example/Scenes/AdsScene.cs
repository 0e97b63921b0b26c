using UnityEngine;

/// <summary>
/// The ad helper on the tagged "Supersonic" object with its IronSourceEvents, the managers (GameManager
/// with the mission pool and its "CoinCounter" label) and the MissionRingView of the pool's missions.
/// </summary>
public static class AdsScene
{
    [HostScene("ads")]
    public static void Build()
    {
        Managers.Create();
        Managers.CreateAdHelper();
        new GameObject("MissionRingView").AddComponent<MissionRingView>();
    }
}
