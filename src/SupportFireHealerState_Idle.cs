/*
 * Healer pause state. After two seconds it acts if beasts are inside the facing-side detection
 * range and otherwise starts moving. Each Enter zeroes the timer, so every visit waits the full
 * two seconds.
 */
using UnityEngine;

public class SupportFireHealerState_Idle : FSMState
{
    private SupportFireBattler battler = null;
    private float elapsedTime = 0f;
    /// <summary>
    /// Seconds the healer waits before checking again.
    /// </summary>
    private float idiotTime = 2f;

    public SupportFireHealerState_Idle(SupportFireBattler _battler)
    {
        battler = _battler;
    }

    public override void Enter()
    {
        elapsedTime = 0f;
    }

    public override void Doing()
    {
        elapsedTime += Time.deltaTime;
        if (elapsedTime >= idiotTime)
        {
            // 비스트가 있으면 행동. 행동 수행 후 상태 변경
            RangeXInfo rangeInfo = battler.MakeActDetectRangeInfo();
            // The check only happens once the wait has elapsed. With beasts inside the range it
            // goes to DoAct, otherwise to Move, so the healer never stays in Idle past two
            // seconds.
            if (GameHost.IsBeastsInRange(rangeInfo.StartX, rangeInfo.EndX))
            {
                battler.SetCurrentState(eSupportFireBattlerState.DoAct);
                return;
            }

            // 비스트가 없으면 행동 과업 수행까지 무조건 이동.
            battler.SetCurrentState(eSupportFireBattlerState.Move);
        }
    }

    public override void Exit()
    {

    }
}
