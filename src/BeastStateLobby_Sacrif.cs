/*
 * A state with no behaviour: entering, updating and leaving do nothing beyond storing the owner.
 */
using UnityEngine;

public class BeastStateLobby_Sacrif : FSMState
{
    public BeastStateLobby_Sacrif(Pawn _owner)
    {
        owner = _owner;
    }

    public override void Enter()
    {
    }

    public override void Doing()
    {
    }

    public override void Exit()
    {
    }
}
