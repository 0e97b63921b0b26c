using UnityEngine;

/// <summary>
/// Base of the scene's single managers: Instance finds the one in the scene and keeps it until it is
/// destroyed.
/// </summary>
public class SingletonBase<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }
            return _instance;
        }
    }
}
