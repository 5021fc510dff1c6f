/*
 * Forwards reward-video calls to the static GoogleMobileAd API and hooks its events to the owning
 * ADServiceRewardVideo's handlers. Initialize subscribes with +=, so each extra call adds another
 * copy of every handler, and each event then reaches the owner that many times.
 */
using UnityEngine;

public class ADServiceBridgeRewardVideo
{
    ADServiceRewardVideo owner;

    public void Initialize ( ADServiceRewardVideo _owner )
    {
        owner = _owner;

        GoogleMobileAd.OnRewardedVideoLoaded += owner.OnLoadedRewardAD;
        GoogleMobileAd.OnRewardedVideoAdOpened += owner.OnOpenRewardAD;
        GoogleMobileAd.OnRewardedVideoStarted += owner.OnStartRewardAD;
        GoogleMobileAd.OnRewarded += owner.HandleRewardBasedAdRewarded;
        GoogleMobileAd.OnRewardedVideoAdClosed += owner.HandleRewardBasedAdClosed;
        GoogleMobileAd.OnRewardedVideoAdLeftApplication += owner.HandleRewardBasedLeaveApplication;
        GoogleMobileAd.OnRewardedVideoAdFailedToLoad += owner.OnLoadFailRewardAD;
    }

    public void RequestLoadRewardVideo ()
    {
        GoogleMobileAd.LoadRewardedVideo();
    }

    public bool IsLoaded ()
    {
        return GoogleMobileAd.IsRewardedVideoReady;
    }

    public void Show ()
    {
        GoogleMobileAd.ShowRewardedVideo();
    }
}
