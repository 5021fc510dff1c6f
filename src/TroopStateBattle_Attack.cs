/*
 * Attack state for troops. It attacks once on entry and at once returns to Battle_Idle, whose
 * delay then paces the next attack.
 */
using UnityEngine;

public class TroopStateBattle_Attack : FSMState
{
    private Troop troop = null;

    public TroopStateBattle_Attack(Pawn _owner)
    {
        // owner is inherited from FSMState. The Troop cast gives typed access to the attack and
        // state calls.
        owner = _owner;
        troop = owner as Troop;
    }

    public override void Enter()
    {
        troop.AttemptAttack();
        troop.SetCurrentState(ePawnState.Battle_Idle);
    }

    public override void Doing()
    {

    }

    public override void Exit()
    {

    }
}
