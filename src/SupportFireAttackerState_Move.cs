/*
 * Movement state for the attacking support battler. Every frame it builds the battler's detection
 * range on its facing side and switches to DoAct as soon as the wreck generator reports a wreck
 * inside it. Until then the battler moves at MoveSpeed, facing Right while any living beast can be
 * found and Left when none is.
 */
using UnityEngine;
public class SupportFireAttackerState_Move : FSMState
{
    private SupportFireBattler battler = null;
    private BattleWreckGenerator wreckGen = null;

    public SupportFireAttackerState_Move(SupportFireBattler _battler)
    {
        battler = _battler as SupportFireBattler;
        // Captured once at construction, so GameHost.BattleWreckGenerator must already be set when
        // the FSM states are built.
        wreckGen = GameHost.BattleWreckGenerator;
    }

    public override void Enter()
    {
        battler.Animator.SetBool("IsMove", true);
    }

    public override void Doing()
    {
        // 교량이 어느 정도 손실이 되면 공격.
        RangeXInfo rangeInfo = battler.MakeActDetectRangeInfo();
        // The range follows the facing direction, so turning the battler also changes which side
        // is checked.
        if (wreckGen.IsWreckInRange(rangeInfo.StartX, rangeInfo.EndX))
        {
            battler.SetCurrentState(eSupportFireBattlerState.DoAct);
            return;
        }

        // 교량이 찢어질 때까지 멀리 이동
        move();
    }

    public override void Exit()
    {

    }

    private void move()
    {
        setMoveDir();
        battler.Move(battler.MoveSpeed);
    }

    private void setMoveDir()
    {
        Beast beast = GameHost.BattleBeastGenerator.Finder.FindAliveBeast;
        // With no living beast the battler turns Left, toward the side it spawns on.
        if (beast == null)
        {
            battler.SetFaceDir(eSupportFireDir.Left);
            return;
        }

        battler.SetFaceDir(eSupportFireDir.Right);
    }
}
