/*
 * Runs reward-video ads and pauses or resumes the game around them, holding the banner,
 * interstitial and reward-video services and a settings object. When settings enable reward video,
 * InitializeRewardVideo initializes that service and schedules a load 0.1 s later, retried every 6
 * s while no network is reported. Showing readies the service, waits in a coroutine for the show
 * routine, then resumes the game and restores the saved volumes.
 */
using System;
using UnityEngine;
using System.Collections;

public class ADService : MonoBehaviour {
    private ADServiceBanner bannerService = new ADServiceBanner();
    private ADServiceInterstitial interstitialService = new ADServiceInterstitial();
    private ADServiceRewardVideo rewardVideoService = new ADServiceRewardVideo();

    private ADServiceProjectSetting config = new ADServiceProjectSetting();

    public string BannerID {
        get { return config.BANNER_ID; }
    }

    public string InterstitialID {
        get { return config.INTERSTITIAL_ID; }
    }

    public string RewardVideoID {
        get { return config.REWARDVIDEO_ID; }
    }

    public void InitializeRewardVideo ()
    {
        if ( config.ENABLE_REWARDVIDEO )
        {
            rewardVideoService.Initialize();
            PreorderRewardVideo( 0.1f );
        }
    }

    public void ReqestShowRewardVideo ( Action<ADServiceComponent.eRewardVideoResult> onComplete )
    {
        rewardVideoService.ReadyVideoTape();
        StartCoroutine ( PlayRewardVideo ( onComplete ) );
    }

    public IEnumerator PlayRewardVideo ( Action<ADServiceComponent.eRewardVideoResult> onComplete )
    {
        yield return rewardVideoService.ShowRewardBasedAd( onComplete );
        SetGameStateResume();
    }

    public void PreorderRewardVideo ( float delay )
    {
        // Invoke finds RequestRewardVideo by its name string, so renaming that method stops every
        // scheduled load without a compile error.
        Invoke( "RequestRewardVideo", delay );
    }

    void RequestRewardVideo ()
    {
        if ( PhoneInfo.IsEnableNetwork )
        {
            rewardVideoService.RequestRewardVideo();
        }
        else
        {
            PreorderRewardVideo( 6f );
        }
    }

    public void SetGameStatePause ()
    {   
        App.Instance.Sound.Fx.Volumn = 0;
        App.Instance.Sound.Bgm.Volumn = 0;
        App.Instance.RequestPauseGame();
    }

    public void SetGameStateResume ()
    {
        App.Instance.RequestResumeGame();
        App.Instance.Sound.Fx.Volumn = UserProperty.SFX;
        App.Instance.Sound.Bgm.Volumn = UserProperty.BGM;
    }
}
