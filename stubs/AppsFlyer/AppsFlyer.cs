// Stand-in for the AppsFlyer Unity SDK (global namespace): keeps the key, app ID and callback object it is given
// and sends nothing.
using UnityEngine;

/// <summary>
/// Attribution tracker, reached through its statics.
/// </summary>
public class AppsFlyer : MonoBehaviour
{
    private static string appsFlyerKey;
    private static string appId;
    private static string callbackObjectName;

    public static void setAppsFlyerKey(string key)
    {
        appsFlyerKey = key;
    }

    public static void setAppID(string appleAppId)
    {
        appId = appleAppId;
    }

    public static void init(string key, string callbackObject)
    {
        appsFlyerKey = key;
        callbackObjectName = callbackObject;
    }
}
