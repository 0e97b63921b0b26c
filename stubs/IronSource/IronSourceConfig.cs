// Stand-in for the ironSource SDK's IronSourceConfig: the client-side callbacks setting.
using UnityEngine;

public class IronSourceConfig
{
    private static IronSourceConfig _instance;

    public static IronSourceConfig Instance
    {
        get
        {
            if (_instance == null)
                _instance = new IronSourceConfig();
            return _instance;
        }
    }

    public void setClientSideCallbacks(bool status)
    {
        Debug.Log("IronSource client-side callbacks: " + status);
    }
}
