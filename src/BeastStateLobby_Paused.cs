/*
 * Freezes a lobby beast by disabling its animator on entry and enabling it again on exit.
 */
using UnityEngine;

public class BeastStateLobby_Paused : FSMState
{
    public BeastStateLobby_Paused(Pawn _owner)
    {
        owner = _owner;
    }


    public override void Enter()
    {
        owner.Animator.enabled = false;
    }

    public override void Doing()
    {
    }

    public override void Exit()
    {
        owner.Animator.enabled = true;
    }
}
