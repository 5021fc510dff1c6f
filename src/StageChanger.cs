/*
 * Delays stage-transition calls into GameHost with coroutines that wait in real time, so
 * Time.timeScale does not stretch them. It also sequences the closing and opening curtain with a
 * callback after each. Initialize must run before the Subscribe methods, which use its two MIC
 * instances.
 */
using System;
using System.Collections;
using UnityEngine;

public class StageChanger : MonoBehaviour
{
    private bool isStageChanging = false;
    private Broadcaster.MIC onStageChangeMIC;
    private Broadcaster.MIC onUpdateMaxClearStageMIC;

    public void Initialize()
    {
        onStageChangeMIC = new Broadcaster.MIC();
        onUpdateMaxClearStageMIC = new Broadcaster.MIC();
    }

    /// <summary> 스테이지가 바뀔 때마다 실행되야하는 액션 구독 </summary>
    public void SubscribeByStageChange(Action action)
        => onStageChangeMIC.Broadcaster.Subscribe(action);

    public void SubscribeByMaxClearStage(Action action)
        => onUpdateMaxClearStageMIC.Broadcaster.Subscribe(action);
    
    /// <param name="isClearStage">false면 Fail, true면 Clear로 스테이지 체인지</param>
    public void WaitStageChange(bool isClearStage, float delayTime = 2f)
        => StartCoroutine(waitStageChange(isClearStage, delayTime));

    private IEnumerator waitStageChange(bool isClearStage, float delayTime)
    {
        yield return new WaitForSecondsRealtime(delayTime);
        GameHost.StageChange(isClearStage);
    }

    public void OnStageChangingCurtain(Action finishCurtainClose, Action finishCurtainOpen)
        => StartCoroutine(onStageChanging(finishCurtainClose, finishCurtainOpen));

    /// <summary>
    /// Each callback fires only after its curtain step finishes: close, finishCurtainClose, open,
    /// finishCurtainOpen.
    /// </summary>
    private IEnumerator onStageChanging(Action finishCurtainClose, Action finishCurtainOpen)
    {
        yield return GameHost.Bind.Battle.CurtainFx.StageClosing();
        finishCurtainClose.Invoke();

        yield return GameHost.Bind.Battle.CurtainFx.StageOpening();
        finishCurtainOpen.Invoke();

        isStageChanging = false;
    }

    public void CheckStageChange(bool isWreckDestroyed)
        => StartCoroutine(checkStageChange(isWreckDestroyed));

    /// <summary>
    /// Waits half a real second before asking GameHost to evaluate the change.
    /// </summary>
    private IEnumerator checkStageChange(bool isWreckDestroyed)
    {
        yield return new WaitForSecondsRealtime(0.5f);
        GameHost.CheckStageChange(isWreckDestroyed);
    }

    /// <summary>
    /// Stops pending delays so no GameHost stage call fires after this object is gone.
    /// </summary>
    private void OnDestroy()
    {
        StopAllCoroutines();
    }
}
