/*
 * Pauses for 0.4 seconds after entering, then moves on to Battle_Move. For skills triggered by
 * attacks, an active skill keeps the beast idle; after 21 further frames the skill is switched off
 * and the beast moves anyway.
 */
using UnityEngine;

public class BeastStateBattle_Idle : FSMState
{
    private Beast beast;
    private float elapedTime;
    /// <summary>
    /// Seconds to stay idle before any transition is considered.
    /// </summary>
    private float idiotTime = 0.4f;    
    private int delayCount;

    public BeastStateBattle_Idle(Pawn _owner)
    {
        this.owner = _owner;
        this.beast = this.owner as Beast;
    }

    public override void Enter()
    {
        this.elapedTime = 0;
        this.delayCount = 0;
    }

    public override void Doing()
    {
        this.elapedTime += Time.deltaTime;

        if (this.elapedTime >= this.idiotTime)
        {
            if (this.beast.Skill.Attribute.ActTermsType == eSkillActTermsType.Attack)
            {
                if (this.beast.Skill.IsSkillOn == false)
                {
                    this.owner.SetCurrentState(ePawnState.Battle_Move, false);
                }
                else
                {
                    this.delayCount++;
                    // This is counted in frames, not seconds, so the extra wait depends on frame
                    // rate: at 60 fps, 21 frames is about 0.35 s.
                    if(this.delayCount > 20)
                    {
                        this.beast.Skill.IsSkillOn = false;
                        this.owner.SetCurrentState(ePawnState.Battle_Move, false);
                    }
                }
                
            }
            else
            {                
                this.owner.SetCurrentState(ePawnState.Battle_Move, false);
            }
        }
    }

    public override void Exit(){}
}
