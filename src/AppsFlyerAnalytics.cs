using UnityEngine;

/// <summary>
/// Registers the AppsFlyer key and app ID when the component starts.
/// </summary>
public class AppsFlyerAnalytics : MonoBehaviour{

	private readonly string APPSFLYER_KEY = "YOUR_APPSFLYER_DEV_KEY";
	private readonly string IOS_APP_KEY = "YOUR_IOS_APP_ID";
	private readonly string ANDROID_PACKAGE_NAME = "com.example.game";

	void Start() 
	{
        AppsFlyer.setAppsFlyerKey (APPSFLYER_KEY);
        // The app ID is set from the Android package name.
        AppsFlyer.setAppID(ANDROID_PACKAGE_NAME);

        // Define the name of your GameObject and call-back method that will return the conversion data as well.
        // Use "AppsFlyerTrackerCallbacks" for the GameObject name:
        AppsFlyer.init(APPSFLYER_KEY,"AppsFlyerTrackerCallbacks");  
	}
}
