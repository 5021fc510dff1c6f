/*
 * Holds the per-format enable flags and chooses ad unit IDs. Each ID property first checks
 * IS_TEST_MODE, then whether the player runs on iOS; every other platform, the editor included,
 * gets the Android value. IS_TEST_MODE is private and nothing in the class writes it, so as it
 * stands the three properties return the TEST_ constants.
 */
using UnityEngine;

public class ADServiceProjectSetting {

    /// <summary>
    /// Of these flags ADService reads only ENABLE_REWARDVIDEO; the banner and interstitial flags
    /// start false.
    /// </summary>
    public bool ENABLE_BANNER = false;
    public bool ENABLE_INTERSTITIAL = false;
    public bool ENABLE_REWARDVIDEO = true;

    bool IS_TEST_MODE = true;

    const string TEST_ANDROID_BANNER_ID = "ca-app-pub-3940256099942544/6300978111";
    const string TEST_ANDROID_INTERSTITIAL_ID = "ca-app-pub-3940256099942544/1033173712";
    const string TEST_ANDROID_REWARDVIDEO_ID = "ca-app-pub-3940256099942544/5224354917";

    const string TEST_IOS_BANNER_ID = "ca-app-pub-3940256099942544/2934735716";
    const string TEST_IOS_INTERSTITIAL_ID = "ca-app-pub-3940256099942544/4411468910";
    const string TEST_IOS_REWARDVIDEO_ID = "ca-app-pub-3940256099942544/1712485313";

    const string ANDROID_BANNER_ID = "";
    const string ANDROID_INTERSTITIAL_ID = "";
    const string ANDROID_REWARDVIDEO_ID = "YOUR_ANDROID_REWARDVIDEO_AD_UNIT_ID";
    
    const string IOS_BANNER_ID = "";
    const string IOS_INTERSTITIAL_ID = "";
    const string IOS_REWARDVIDEO_ID = "YOUR_IOS_REWARDVIDEO_AD_UNIT_ID";

    public string BANNER_ID {
        get {
            if ( IS_TEST_MODE ) {
                // Application.platform is IPhonePlayer only in an iOS player build, so running in
                // the editor on any machine takes the Android branch.
                if ( Application.platform == RuntimePlatform.IPhonePlayer ) {
                    return TEST_IOS_BANNER_ID;
                }
                return TEST_ANDROID_BANNER_ID;
            }

            if ( Application.platform == RuntimePlatform.IPhonePlayer ) {
                return string.Empty;
            }
            return string.Empty;
        }
    }

    public string INTERSTITIAL_ID {
        get {
            if ( IS_TEST_MODE ) {
                if ( Application.platform == RuntimePlatform.IPhonePlayer ) {
                    return TEST_IOS_INTERSTITIAL_ID;
                }
                return TEST_ANDROID_INTERSTITIAL_ID;
            }

            if ( Application.platform == RuntimePlatform.IPhonePlayer ) {
                return string.Empty;
            }
            return string.Empty;
        }
    }

    public string REWARDVIDEO_ID {
        get {
            if ( IS_TEST_MODE ) {
                if ( Application.platform == RuntimePlatform.IPhonePlayer ) {
                    return TEST_IOS_REWARDVIDEO_ID;
                }
                return TEST_ANDROID_REWARDVIDEO_ID;
            }
            if ( Application.platform == RuntimePlatform.IPhonePlayer ) {
                return IOS_REWARDVIDEO_ID;
            }
            return ANDROID_REWARDVIDEO_ID;
        }
    }
}
