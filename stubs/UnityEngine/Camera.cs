// Stand-in for the Unity engine's UnityEngine.Camera: Camera.main is the active camera tagged MainCamera.
namespace UnityEngine;

public class Camera : Behaviour
{
    public static Camera main
    {
        get
        {
            foreach (Camera c in Object.FindObjectsOfType<Camera>())
            {
                if (c.enabled && c.CompareTag("MainCamera")) return c;
            }
            return null;
        }
    }
}
