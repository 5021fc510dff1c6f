/*
 * Runs rewarded-video ads through an ADServiceBridgeRewardVideo bridge. The bridge's callbacks
 * (OnLoadedRewardAD, OnLoadFailRewardAD, OnOpenRewardAD, HandleRewardBasedAdRewarded and
 * HandleRewardBasedAdClosed) set the flags that the ShowRewardBasedAd coroutine polls. Initialize
 * stamps a timestamp file, and a load callback deletes it while the run's check is pending. A file
 * still present at the next Initialize and under six hours old marks the device, so requests and
 * shows are skipped. A static failure count, kept in 0..3, sets the retry delay and decides
 * whether a missing ad is reported as SOLD_OUT or FAIL_LOAD.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Allanex.Service;
using Allanex.Logic;
using UnityEngine;
using gunit.definition;
using Hashtable = System.Collections.Hashtable;

public class ADServiceRewardVideo : ADServiceFormat
{
    /// <summary>
    /// Static, so it is shared by every instance; the two load callbacks keep it between 0 and 3.
    /// </summary>
    static int loadFailCount;

    /// <summary>
    /// Path under the device save folder of the file written by WriteCrashCheckFile; its content is
    /// a minute-precision timestamp.
    /// </summary>
    public static string CheckCrachFilePath { get { return PhoneInfo.GetSavePath(ADCrashFile); } }

    bool isOpenAD;
    bool isReserved;
    ADServiceComponent.eRewardVideoResult playResult;
    ADServiceBridgeRewardVideo rewardAD;

    public static readonly string ADCrashFile = "SafeBrowseADData";
    /// <summary>
    /// isADCrashPhone blocks RequestRewardVideo and ShowRewardBasedAd; checkedADCrash marks this
    /// run's file decision as final, so SetNoCrashPhone deletes the file at most once.
    /// </summary>
    bool isADCrashPhone;
    bool checkedADCrash;

    public void Initialize()
    {
        rewardAD = new ADServiceBridgeRewardVideo();

        rewardAD.Initialize(this);

        // No file: stamp the current time and leave the device unblocked until a load callback
        // settles it.
        if (!File.Exists(CheckCrachFilePath))
        {
            SetNeedToCheckPhone();
        }
        else
        {
            try
            {
                System.DateTime checkTime = System.DateTime.Parse(File.ReadAllText(CheckCrachFilePath));

                System.DateTime dateTime = App.Instance.CurrentTime;

                // Example: stamped 10:00 and now 14:00 gives 4 hours, so ads stay off; now 16:30
                // gives 6.5 hours, so the file is re-stamped and the check starts over.
                if ((dateTime - checkTime).TotalHours >= 6d)
                {
                    SetNeedToCheckPhone();
                }
                else
                {
                    isADCrashPhone = true;
                    checkedADCrash = true;
                }

            }
            catch
            {
                // An unreadable or unparsable timestamp is replaced with a fresh one, and this run
                // still treats the device as blocked.
                WriteCrashCheckFile();

                isADCrashPhone = true;
                checkedADCrash = true;
            }
        }
    }

    public void RequestRewardVideo()
    {
        if (isADCrashPhone) return;

        rewardAD.RequestLoadRewardVideo();
    }

    /// <summary>
    /// Seconds; bounds both the wait for a load and the wait for the ad to open.
    /// </summary>
    static float minADPrepareTime = 4f;

    void SetNeedToCheckPhone()
    {
        WriteCrashCheckFile();

        isADCrashPhone = false;
        checkedADCrash = false;
    }

    void WriteCrashCheckFile()
    {
        DateTime dateTime = App.Instance.CurrentTime;

        // Minute precision, in a format DateTime.Parse in Initialize reads back.
        File.WriteAllText(CheckCrachFilePath, string.Format("{0:yyyy-MM-dd HH:mm}", dateTime));
    }

    /// <summary>
    /// Call this before ShowRewardBasedAd, because the coroutine reads playResult but never resets
    /// it; without this reset, a PLAY_COMPLETE from an earlier show would be reported again.
    /// </summary>
    public void ReadyVideoTape()
    {
        isOpenAD = false;
        isReserved = false;
        playResult = ADServiceComponent.eRewardVideoResult.UNKNOWN;

        ADs.SetGameStatePause();
    }

    public IEnumerator ShowRewardBasedAd(Action<ADServiceComponent.eRewardVideoResult> onComplete)
	{
		// Real-time waits are unaffected by Time.timeScale.
		yield return new WaitForSecondsRealtime (0.5f);

        if (!PhoneInfo.IsEnableNetwork)
        {
            onComplete(ADServiceComponent.eRewardVideoResult.FAIL_LOAD);
            yield break;
        }

		if (isADCrashPhone) 
        {
			onComplete (ADServiceComponent.eRewardVideoResult.FAIL_LOAD);
			yield break;
		}

		if (!rewardAD.IsLoaded ()) 
        {
			// Waits every frame, up to minADPrepareTime seconds, only while no load failure is
			// counted; once loadFailCount is above zero, a single check decides the result.
			float prepareWait = 0f;
			while (loadFailCount == 0 && !rewardAD.IsLoaded () && prepareWait < minADPrepareTime) 
            {
				prepareWait += Time.unscaledDeltaTime;
				yield return null;
			}

			if (!rewardAD.IsLoaded ()) 
            {
				// Example: with two failures counted and no ad ready after the check, the result
				// is SOLD_OUT; with one failure it is FAIL_LOAD.
				if (loadFailCount >= 2) 
                {
					playResult = ADServiceComponent.eRewardVideoResult.SOLD_OUT;
					onComplete (playResult);
					yield break;
				}
				playResult = ADServiceComponent.eRewardVideoResult.FAIL_LOAD;
				onComplete (playResult);
				yield break;
			}
		}

		PlayRewardAD ();

		// isReserved is cleared by OnOpenRewardAD and isOpenAD by HandleRewardBasedAdClosed; the
		// order matches the SDK's open-then-close callbacks. An ad that has not opened within
		// minADPrepareTime seconds is given up, as the SDK reports no failure to show it.
		float openWait = 0f;
		while (isReserved && openWait < minADPrepareTime) 
        {
			openWait += Time.unscaledDeltaTime;
			yield return null;
		}

		// No timeout here: it waits until HandleRewardBasedAdClosed, or on iPhone
		// HandleRewardBasedLeaveApplication, clears isOpenAD.
		while (isOpenAD) 
			yield return null;

		yield return new WaitForSecondsRealtime (0.25f);

		if (playResult == ADServiceComponent.eRewardVideoResult.PLAY_COMPLETE) 
        {

		}

		// The result is PLAY_COMPLETE only if HandleRewardBasedAdRewarded fired during this show;
		// otherwise it is UNKNOWN from ReadyVideoTape.
		onComplete(playResult);
	}

    /// <summary>
    /// Called from both load callbacks, so any load result unblocks the device; the file is deleted
    /// only while the check is pending, and checkedADCrash then stops further deletes.
    /// </summary>
    void SetNoCrashPhone()
    {
        isADCrashPhone = false;

        if (checkedADCrash)
            return;

        checkedADCrash = true;

        if (File.Exists(CheckCrachFilePath))
        {
            File.Delete(CheckCrachFilePath);
        }
    }

    public void OnLoadFailRewardAD(int errorCode) 
    {
        // Example: from 2, a failure gives 3 and the next load is ordered 1800 seconds later; a
        // count of 3 stays at 3. Below 3, the retry comes after 1 second.
        loadFailCount++;
        loadFailCount = loadFailCount > 3 ? 3 : loadFailCount; 
        SetNoCrashPhone();

        if (loadFailCount < 3) 
        {
            ADs.PreorderRewardVideo(1f);
        }
        else 
        {
            ADs.PreorderRewardVideo(1800f);
        }
    }

    public void OnLoadedRewardAD() 
    {
        // A success lowers the count by one, not to zero: after 3 failures, one load brings it to
        // 2, so SOLD_OUT can still be reported when no ad is ready.
        loadFailCount--;
        loadFailCount = loadFailCount < 0 ? 0 : loadFailCount;
        SetNoCrashPhone();
    }

    public void PlayRewardAD()
    {
        isReserved = true;
        rewardAD.Show();
    }
 
    public void OnOpenRewardAD()
    {
        isOpenAD = true;
        isReserved = false;
    }

    public void OnStartRewardAD()
    {
    }

    public void HandleRewardBasedAdComplete()
    {
    }

    public void HandleRewardBasedAdRewarded(string item, int amount)
    {
        playResult = ADServiceComponent.eRewardVideoResult.PLAY_COMPLETE;
    }

    public void HandleRewardBasedAdClosed()
    {
        isOpenAD = false;
        // Each close orders the next ad, unless the device is blocked.
        RequestRewardVideo();
    }

    public void HandleRewardBasedLeaveApplication()
    {
        // On iPhone, leaving the app counts as a close, so the waiting coroutine ends and a new ad
        // is requested.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            HandleRewardBasedAdClosed();
    }
}
