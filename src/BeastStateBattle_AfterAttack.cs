/*
 * Waits out the pause after an attack. While the target wreck lives, the state waits
 * Stat.AfterAttack seconds and then goes to Battle_Skill. Otherwise it ends an active attack-speed
 * skill, clears the target and goes to Battle_Idle. Exit puts the animator back to the stat speed.
 */
using UnityEngine;

public class BeastStateBattle_AfterAttack : FSMState
{
    private Beast beast;
    private BeastSkill skill;
    private float waitTime;
    private float elapsedTime;

    public BeastStateBattle_AfterAttack(Pawn _owner)
    {
        this.owner = _owner;
        this.beast = this.owner as Beast;
        this.skill = this.beast.Skill;
    }
    
    public override void Enter()
    {
        this.elapsedTime = 0;
        if((this.beast.TargetWreck != null && 
            beast.TargetWreck.IsWreckAlive()))
        {
            this.waitTime = this.beast.Stat.AfterAttack;

            if (this.skill.IsSkillOn && 
                this.skill.Attribute.SkillType == eSkillType.AttackSpeedUp)
            {
                // An active AttackSpeedUp skill divides the wait by its constant, so AfterAttack
                // 1.2 with constant 2 gives 0.6 seconds.
                this.waitTime *= 1.0f / this.skill.Attribute.Constant;
            }
        }
        else
        {
            // With no live target, the state is left at once without waiting.
            SetNextStateByAttackFinish();
        }
    }

    public override void Doing()
    {
        this.elapsedTime += Time.deltaTime;
  
        if( this.elapsedTime > this.waitTime)
        {
            // Aliveness is checked again after the wait, because the target may have died in the
            // meantime.
            if(this.beast.TargetWreck.IsWreckAlive())
            {
                this.beast.SetCurrentState(ePawnState.Battle_Skill);
            }
            else
            {
                SetNextStateByAttackFinish();
            }
        }
    }

    public override void Exit()
    {
        this.beast.Animator.speed = this.beast.Stat.AniSpeed;
    }
    
    private void SetNextStateByAttackFinish()
    {        
        // Sends a zoom request for moving before the skill is ended and the target cleared.
        ScorePeriod p = GameHost.BehaviorScore.ZoomInOutScorePeriods[eBehaviorState.ToZoom_Move];
        this.beast.OnBehaviorScoreMic.Say(p);

        if(this.skill.IsSkillOn &&
            this.skill.Attribute.SkillType == eSkillType.AttackSpeedUp)
        {
            this.skill.OnSkillFinish();
        }
        this.beast.TargetWreck = null;
        this.beast.SetCurrentState(ePawnState.Battle_Idle);
    }        
}
