/*
 * Runs the in-app purchase step: it initializes and connects App.Instance.IAPSystem, then waits
 * frame by frame for connecting and product loading. While still not connected, it shows a retry
 * popup until a retry connects or the player chooses to ignore. OnFinishIAPCheckBroadcater is said
 * at the end in either case, and isIAPInitializePassed records whether a connection was made.
 */
using System;
using System.Collections;
using Allanex.Service;
using UnityEngine;

public class CheckDependedIAP : MonoBehaviour 
{
    bool ignoreIAPInit;
    bool retryIAPInit;
    bool retryLoadIAPProduct;
    bool isIAPInitializePassed;

    Broadcaster.MIC onIAPCheckFinishMIC = new Broadcaster.MIC();
    public Broadcaster OnFinishIAPCheckBroadcater { get { return onIAPCheckFinishMIC.Broadcaster; } }

    public void CheckIAPService(Action<string> onRecoveryIAP)
    {
        StartCoroutine(checkIAPService(onRecoveryIAP));
    }

    IEnumerator checkIAPService(Action<string> onRecoveryIAP)
    {
        var iapSystem = App.Instance.IAPSystem;

        iapSystem.Initialize(onRecoveryIAP);
        iapSystem.Connect();

        yield return waitIAPConnectProgress();
        yield return waitLoadIAPProductProgress();

        while (iapSystem.IsConnected == false && ignoreIAPInit == false)
        {
            // Each round pauses 0.75 real seconds. retryIAPInit is then cleared so
            // waitPopupButtonResult waits for a fresh press, while ignoreIAPInit is never cleared,
            // so once set it ends the loop.
            yield return new WaitForSecondsRealtime(0.75f);
            retryIAPInit = false;

            PopupMaker.ShowRetryConnectPopup(onRetryConnect, onIgnoreIAPInit, true);

            yield return waitPopupButtonResult();

            if (retryIAPInit == true)
            {
                iapSystem.Connect();

                yield return waitIAPConnectProgress();
                yield return waitLoadIAPProductProgress();
            }
        }

        if (iapSystem.IsConnected)
        {
            isIAPInitializePassed = true;
        }

        onIAPCheckFinishMIC.Say();
    }

    IEnumerator waitIAPConnectProgress()
    {
        var iapSystem = App.Instance.IAPSystem;
        while (iapSystem.IsConnectingInProgress == true)
        {
            yield return null;
        }
    }

    IEnumerator waitLoadIAPProductProgress()
    {
        var iapSystem = App.Instance.IAPSystem;
        while (iapSystem.IsProductRetrievingInProcess == true)
        {
            yield return null;
        }
    }

    IEnumerator waitPopupButtonResult()
    {
        while (retryIAPInit == false && ignoreIAPInit == false)
        {
            yield return null;
        }
    }

    void onRetryConnect()
    {
        retryIAPInit = true;
    }

    void onIgnoreIAPInit()
    {
        ignoreIAPInit = true;
    }
}
