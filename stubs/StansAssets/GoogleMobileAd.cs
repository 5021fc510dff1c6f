// Stand-in for Stan's Assets Google Mobile Ad (global namespace): no ad is ever served. A rewarded video load
// answers OnRewardedVideoAdFailedToLoad in the next frame, so IsRewardedVideoReady stays false.
using System;
using UniRx;
using UnityEngine;

/// <summary>
/// The AdMob plugin, reached through its statics.
/// </summary>
public static class GoogleMobileAd
{
    /// <summary>AdMob's ERROR_CODE_INTERNAL_ERROR and ERROR_CODE_NO_FILL.</summary>
    private const int InternalError = 0;
    private const int NoFill = 3;

    private static bool isInitialized;

    public static event Action OnRewardedVideoLoaded;
    public static event Action<int> OnRewardedVideoAdFailedToLoad;
    public static event Action OnRewardedVideoAdOpened;
    public static event Action OnRewardedVideoStarted;
    public static event Action OnRewardedVideoAdClosed;
    public static event Action OnRewardedVideoAdLeftApplication;
    public static event Action<string, int> OnRewarded;

    public static bool IsRewardedVideoReady { get; private set; }

    public static void Init()
    {
        isInitialized = true;
    }

    /// <summary>
    /// Fails with no fill, or with an internal error before Init.
    /// </summary>
    public static void LoadRewardedVideo()
    {
        int errorCode = isInitialized ? NoFill : InternalError;
        MainThreadDispatcher.Post(_ => OnRewardedVideoAdFailedToLoad?.Invoke(errorCode), null);
    }

    public static void ShowRewardedVideo()
    {
        Debug.LogWarning("GoogleMobileAd: no rewarded video is loaded");
    }
}
