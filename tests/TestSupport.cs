using System;
using System.IO;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class TestSupport
{
    /// <summary>
    /// Fresh engine and an empty save folder (GAME_DATA_PATH) for the next test.
    /// </summary>
    public static void Reset()
    {
        UnityEngine.EngineHost.Reset();
        string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", path);
    }
}
