/*
 * Mace boss's post-attack wait: once the attack delay elapses, a beast in range leads to another
 * attack and an empty range leads to Idle.
 */
using UnityEngine;

public class BossStateBattle_Mace_AfterAttack : FSMState {
    private Boss boss;
    private float elapsedTime;
    private RangeXInfo rangeXInfo;

    public BossStateBattle_Mace_AfterAttack(Boss _owner) {
        owner = _owner;
        boss = _owner;
    }

    public override void Enter() {
        elapsedTime = 0f;
        // Computed once on entry from the boss's position at that moment.
        rangeXInfo = RangeCreator.GetRangeX(eRangePivot.Left, owner.transform.position.x, boss.AttackDetectRange);
    }

    public override void Doing() {
        elapsedTime += Time.deltaTime;
        if (elapsedTime >= boss.AttackDelay) {
            Beast[] targets = GameHost.BattleBeastGenerator.Finder.FindBeastsInRange(rangeXInfo.StartX, rangeXInfo.EndX);
            // Only a null result counts as no target.
            if (targets != null) {
                // 공격할 대상이 있으면 Attack으로
                owner.SetCurrentState(ePawnState.Battle_Attack);
            }
            else {
                // 공격할 대상이 없으면 Idle로 돌아감
                owner.SetCurrentState(ePawnState.Battle_Idle);
            }
        }
    }

    public override void Exit() {
    }
}
