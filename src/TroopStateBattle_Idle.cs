using UnityEngine;

/// <summary>
/// Idle state for troops. Each time it is entered it zeroes its timer and refreshes the flying
/// direction. Once Attr.AttackDelay has passed it attacks if a beast is inside the screen.
/// Otherwise it requests Battle_Idle again.
/// </summary>
public class TroopStateBattle_Idle : FSMState
{
    private Troop troop = null;
    private float elapsedTime = 0f;

    public TroopStateBattle_Idle(Pawn _owner)
    {
        owner = _owner;
        troop = owner as Troop;
    }

    public override void Enter()
    {
        elapsedTime = 0f;
        troop.UpdateFlyTypeDirection();
    }

    public override void Doing()
    {
        elapsedTime += Time.deltaTime;
        // The comparison is strictly greater than, so an AttackDelay of 1 needs more than one
        // second of accumulated frame time.
        if (elapsedTime > troop.Attr.AttackDelay)
        {
            if (GameHost.IsBeastInsideScreen())
            {
                troop.SetCurrentState(ePawnState.Battle_Attack);
            }
            else
            {
                // The same state is requested again instead of letting elapsedTime keep growing.
                // Its Enter is what zeroes the timer and updates the fly direction.
                troop.SetCurrentState(ePawnState.Battle_Idle);
            }
        }
    }

    public override void Exit()
    {
        
    }
}
