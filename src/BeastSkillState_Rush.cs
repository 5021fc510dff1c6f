/*
 * Rushes the owner forward after its skill animation until it can hit a wreck, then switches to
 * Battle_Attack. Entry does nothing if every wreck is dead. Otherwise the animation-finish
 * callback plays the effect and sound, speeds up the animator and sets isPossibleRush, which
 * DoingAction checks each frame. While rushing, the animator's original speed is saved, and a
 * nonzero saved value tells ExitAction that speed and finish callbacks still need restoring.
 */
using UnityEngine;

public class BeastSkillState_Rush : BeastSkillPattern
{
    private float orginAnimatorSpeed;
    private bool isPossibleRush;

    private float rushSpeed = 35.0f;
    
    public BeastSkillState_Rush()
    {
    }

    public override void EnterAction()
    {
        // If no wreck is left alive, the skill is switched off and the owner returns to
        // Battle_Move without animating.
        if (GameHost.BattleWreckGenerator.IsAllDeath())
        {
            this.skill.IsSkillOn = false;
            this.owner.SetCurrentState(ePawnState.Battle_Move, false);
            return;
        }

        this.setOnFinishSkillAnimation(ePawnState.Battle_Move);
        this.owner.SetAnimatorBySkill();
        this.owner.UpdateBehaviorScore(eCameraActType.Move, eBehaviorState.ToMove_Skill_Rush_Start, this.owner.transform.position);       
    }
    
    public override void DoingAction()
    {
        // Nothing moves until the skill animation has finished and set this flag.
        if (this.isPossibleRush == false)
        {
            return;
        }

        // Once a wreck can be attacked, speed is restored and the skill finished before switching
        // to Battle_Attack. turnBackAnimatorSpeed zeroes the saved speed, so ExitAction skips its
        // own restore.
        if (GameHost.AttemptAttackToWreck(this.owner))
        {
            this.turnBackAnimatorSpeed();
            this.skill.OnSkillFinish();
            this.owner.SetCurrentState(ePawnState.Battle_Attack, false);
        }
        else
        {
            // While no attack is possible, the owner moves at rushSpeed and the camera score
            // follows its current position.
            this.owner.RushMove(this.rushSpeed);
            this.owner.UpdateBehaviorScore(eCameraActType.Move, eBehaviorState.ToMove_Skill_Rush_Doing, this.owner.transform.position);
        }
    }
    
    public override void ExitAction()
    {
        // A nonzero saved speed means the state is being left mid-rush, so the animator speed is
        // put back and the finish callbacks are run here.
        if (this.orginAnimatorSpeed != 0)
        {
            this.turnBackAnimatorSpeed();
            this.skill.OnSkillFinish();
        }
        this.isPossibleRush = false;
    }

    protected override void setOnFinishSkillAnimation(ePawnState state)
    {
        this.owner.OnSkillAnimationFinish = () =>
        {
            GameObject fxObj = this.playSkillFXByBuffType(this.owner.transform.position, this.owner.transform);
            this.playSkillActiveSFX(eSFX_Priority.Normal);

            // Finish callbacks are set only at this point, with the spawned effect, so finishing
            // the skill also stops that effect.
            this.setSkillFinishCallBacks(fxObj);
            this.setAnimatorSpeedUp();
            this.isPossibleRush = true;
        };
    }

    protected override void setSkillFinishCallBacks(GameObject fxPlayedObj)
    {
        base.setSkillFinishCallBacks();
        // This is appended after the base callbacks and captures the effect object so it is
        // stopped when the skill finishes.
        this.skill.OnSkillFinish += () =>
        {
            GameHost.StopFX(fxPlayedObj);
        };
    }

    private void setAnimatorSpeedUp()
    {
        this.orginAnimatorSpeed = this.owner.Animator.speed;
        // Sets the animator to a fixed speed of 10, whatever the stat speed was; the previous
        // value was saved above for turnBackAnimatorSpeed.
        this.owner.Animator.speed = 10.0f;
        this.owner.Animator.SetBool("IsMove", true);
    }

    private void turnBackAnimatorSpeed()
    {
        this.owner.Animator.speed = this.orginAnimatorSpeed;
        this.owner.Animator.SetBool("IsMove", false);
        // Zero marks "not rushing" for ExitAction.
        this.orginAnimatorSpeed = 0;
    }
}
