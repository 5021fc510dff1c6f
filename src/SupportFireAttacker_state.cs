/*
 * Two states of a support-fire battler's state machine: Idle waits, then checks for wrecks ahead
 * and picks acting or moving, while ExecuteAct starts the attack animation and hands straight back
 * to Idle.
 */
using UnityEngine;

// 액션
public class SupportFireAttackerState_ExecuteAct : FSMState
{
    private SupportFireBattler battler;

    public SupportFireAttackerState_ExecuteAct(SupportFireBattler _owner) : base()
    {
        battler = _owner;
    }

    public override void Enter()
    {
        // The shot itself happens when the battler invokes ActionShootProjectile, not here; the
        // state already switches to Idle within this Enter.
        battler.ActionShootProjectile = () =>
        {
            battler.ExecuteAct();
        };

        battler.Animator.SetBool("IsMove", false);
        battler.Animator.SetTrigger("Attack_1");
        battler.SetCurrentState(eSupportFireBattlerState.Idle, false);
    }

    public override void Doing()
    {

    }

    public override void Exit()
    {

    }
}


// 대기
public class SupportFireAttackerState_Idle : FSMState
{
    private SupportFireBattler battler;
    private BattleWreckGenerator wreckGen;

    private float elapsedTime;

    private float idiotTime = 2f;

    public SupportFireAttackerState_Idle(SupportFireBattler _battler) : base()
    {
        battler = _battler;
        wreckGen = GameHost.BattleWreckGenerator;
    }

    public override void Enter()
    {
        elapsedTime = 0f;
    }

    public override void Doing()
    {
        elapsedTime += Time.deltaTime;
        // After 2 seconds of scaled time, which stops advancing when timeScale is 0, go to DoAct
        // if any wreck lies in the detect range, otherwise to Move.
        if (elapsedTime >= idiotTime)
        {
            RangeXInfo detectRange = battler.MakeActDetectRangeInfo();
            if (wreckGen.IsWreckInRange(detectRange.StartX, detectRange.EndX) == true)
            {
                battler.SetCurrentState(eSupportFireBattlerState.DoAct, false);
            }
            else
            {
                battler.SetCurrentState(eSupportFireBattlerState.Move, false);
            }
        }
    }

    public override void Exit()
    {

    }
}
