public class BossStateBattle_Attack : FSMState {
    private Boss boss;

    public BossStateBattle_Attack(Boss _owner) {
        owner = _owner;
        boss = _owner;
    }

    public override void Enter() {
        boss.Fire();
        // Fire()가 끝나고는 바로 공격 딜레이를 기다리는 AfterAttack 상태로 넘어감
        boss.SetCurrentState(ePawnState.Battle_AfterAttack);
    }

    public override void Doing() {
    }

    public override void Exit() {
    }
}
