/*
 * Leaving state shared by both support units. It faces the unit Left and moves it at ExitSpeed
 * each frame until it passes the fixed left threshold in IsExitTheBattle. It then calls
 * ExitTheBattle, which sets Spawn and hides the unit.
 */
using UnityEngine;

public class SupportFireState_ExitBattle : FSMState
{
    private SupportFireBattler battler = null;

    public SupportFireState_ExitBattle (SupportFireBattler _battler)
    {
        battler = _battler as SupportFireBattler;
    }

    public override void Enter()
    {
        battler.SetFaceDir(eSupportFireDir.Left);
        battler.Animator.SetBool("IsMove", true);
    }

    public override void Doing()
    {
        if (!battler.IsExitTheBattle())
        {
            battler.Move(battler.ExitSpeed);
        }
        else
        {
            // ExitTheBattle sets Spawn before hiding the unit, so this state is left during that
            // call.
            battler.ExitTheBattle();
        }
    }

    public override void Exit()
    {

    }
}
