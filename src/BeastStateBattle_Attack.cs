/*
 * Starts an attack on entry if a wreck can be attacked, first telling the camera where to move.
 * Otherwise it hands off straight to Battle_AfterAttack, which then chooses between another skill
 * and idling. Doing and Exit do nothing.
 */
using UnityEngine;

public class BeastStateBattle_Attack : FSMState
{
    private enum AttemptAttackResult 
    {
        AttackPossible,
        WreckAlreadyDeath,
    }

    private Beast beast;
    
    public BeastStateBattle_Attack(Pawn _owner)
    {
        this.owner = _owner;
        this.beast = this.owner as Beast;
    }
    
    public override void Enter()
    {
        if(!GameHost.AttemptAttackToWreck(this.beast))
        {
            this.beast.SetCurrentState(ePawnState.Battle_AfterAttack);
        }
        else
        {
            float distFactor = 1.0f;
            eBehaviorState bState = eBehaviorState.ToMove_CloseAttack;
            // Fly and Long beasts also request an attack zoom and place the camera target further
            // ahead: 15 units for Long, 13 for Fly and 1 for other roles. A Long beast at x 20
            // sends x 35.
            if(this.beast.Stat.Role == eBeastRole.Fly || this.beast.Stat.Role == eBeastRole.Long)
            {
                distFactor = this.beast.Stat.Role == eBeastRole.Long ? 15f : 13f;
                bState = eBehaviorState.ToMove_LongAttack;
                ScorePeriod zp = GameHost.BehaviorScore.ZoomInOutScorePeriods[eBehaviorState.ToZoom_Attack];
                this.beast.OnBehaviorScoreMic.Say(zp);
            }
            ScorePeriod p = GameHost.BehaviorScore.CameraMoveScorePeriods[bState];
            p.Position = this.beast.transform.position + distFactor * Vector3.right;
            this.beast.OnBehaviorScoreMic.Say(p);

            this.beast.Attack();
        }
    }

    public override void Doing()
    {
   
    }

    public override void Exit()
    {
    }
}
