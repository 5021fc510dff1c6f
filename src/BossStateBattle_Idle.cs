using UnityEngine;

/// <summary>
/// Idle 상태에서는 단순히 공격을 위한 대상이 있는지만 확인한다.
/// 공격 대상이 있으면 Attack으로 상태 변경
/// </summary>
public class BossStateBattle_Idle : FSMState {
    private Boss boss;
    private RangeXInfo rangeXInfo;
    private float beastDetectTime;
    private float elapsedTime;

    public BossStateBattle_Idle(Boss _owner) {
        owner = _owner;
        boss = _owner;
        // The range is searched every 0.5 s rather than every frame.
        beastDetectTime = 0.5f;
    }

    public override void Enter() {
        elapsedTime = 0f;
        // The boss is treated as stationary, so the range is computed only on entering the state.
        rangeXInfo = RangeCreator.GetRangeX(eRangePivot.Left, owner.transform.position.x, boss.AttackDetectRange);
    }

    public override void Doing() {
        elapsedTime += Time.deltaTime;
        // detectTime마다 공격 대상을 탐색하며, 공격 대상이 잡히면 Attack으로 상태 변경
        if (elapsedTime >= beastDetectTime) {
            Beast[] targets = GameHost.BattleBeastGenerator.Finder.FindBeastsInRange(rangeXInfo.StartX, rangeXInfo.EndX);
            if (targets != null) {
                owner.SetCurrentState(ePawnState.Battle_Attack);
            }
            else  {
                // Resets the timer, so the next search happens 0.5 s later.
                elapsedTime = 0f;
            }
        }
    }

    public override void Exit() {
    }
}
