/*
 * Healer movement state. Each frame it keeps moving until a wreck lies inside the facing-side
 * detection range and at least one living beast exists. It then picks a side to face, left or
 * right with equal chance, falling back to the other side when the chosen side has no beasts, and
 * switches to DoAct.
 */
using UnityEngine;

public class SupportFireHealerState_Move : FSMState
{
    private SupportFireBattler battler = null;
    private BattleWreckGenerator wreckGen = null;
    private BattleBeastGenerator beastGen = null;
    private BattleBeastFinder beastFinder = null;

    public SupportFireHealerState_Move (SupportFireBattler _battler)
    {
        battler = _battler as SupportFireBattler;
    }

    public override void Enter()
    {
        battler.Animator.SetBool("IsMove", true);
        // The generators are fetched on every Enter rather than in the constructor.
        wreckGen = GameHost.BattleWreckGenerator;
        beastGen = GameHost.BattleBeastGenerator;
        beastFinder = beastGen.Finder;
    }

    public override void Doing()
    {
        // 교량과 비스트가 있으면 행동.
        RangeXInfo rangeInfo = battler.MakeActDetectRangeInfo();
        // Both conditions must hold to act. Either a missing wreck in range or no living beast
        // keeps the healer moving.
        if (!wreckGen.IsWreckInRange(rangeInfo.StartX, rangeInfo.EndX) || beastFinder.FindAliveBeast == null)
        {
            move();
            return;
        }

        // For example, a value of 0.3 prefers Left. If no beast is found to the left, the healer
        // faces Right instead.
        float rand = Random.value;

        // 확률에 따라서 우선 방향을 정하고, 우선 방향에 비스트가 없으면 후 방향.
        if (rand < 0.50f)   // Left
        {
            if (beastFinder.FindLeftSideBeastsByPos(battler.transform.position) != null)
                battler.SetFaceDir(eSupportFireDir.Left);
            else
                battler.SetFaceDir(eSupportFireDir.Right);
        }
        else                // Right
        {
            if (beastFinder.FindRightSideBeastsByPos(battler.transform.position) != null)
                battler.SetFaceDir(eSupportFireDir.Right);
            else
                battler.SetFaceDir(eSupportFireDir.Left);
        }

        // The facing chosen above decides both the direction and the target side of the heal shot
        // fired from DoAct.
        battler.SetCurrentState(eSupportFireBattlerState.DoAct);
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
        // With no living beast the healer turns Left, toward the side it spawns on.
        if (beast == null)
        {
            battler.SetFaceDir(eSupportFireDir.Left);
            return;
        }

        battler.SetFaceDir(eSupportFireDir.Right);
    }
}
