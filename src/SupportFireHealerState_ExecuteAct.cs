/*
 * DoAct state for the healer. It does not shoot on entry: it arms the battler's pending shot with
 * ExecuteAct, triggers the attack animation and switches straight to Idle. The armed shot stays
 * pending until OnShootProjectile runs it or SetStageChangeStatus clears it.
 */
using UnityEngine;

public class SupportFireHealerState_ExecuteAct : FSMState
{
    private SupportFireBattler battler = null;

    public SupportFireHealerState_ExecuteAct (SupportFireBattler _owner)
    {
        battler = _owner as SupportFireBattler;
    }

    public override void Enter()
    {
        // 행동 수행 후 상태 변경
        battler.ActionShootProjectile = () =>
        {
            battler.ExecuteAct();
        };

        battler.Animator.SetBool("IsMove", false);
        battler.Animator.SetTrigger("Attack_1");
        battler.SetCurrentState(eSupportFireBattlerState.Idle);
    }

    public override void Doing()
    {

    }

    public override void Exit()
    {

    }
}
