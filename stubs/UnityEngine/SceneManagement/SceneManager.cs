// Stand-in for the Unity engine's UnityEngine.SceneManagement.SceneManager: a scene load is recorded
// (LastLoadedScene) and logged; the host runs one scene, so nothing else happens.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static string LastLoadedScene { get; internal set; }

    public static void LoadScene(string sceneName)
    {
        LastLoadedScene = sceneName;
        Debug.Log("LoadScene: " + sceneName);
    }
}
