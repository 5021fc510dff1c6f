using UnityEngine;

/// <summary>
/// Heals the owner by Constant of its max stamina (0.1 heals 10%) on the way, then the beast moves
/// on.
/// </summary>
public class BeastSkillState_HealSelf : BeastSkillPattern
{
    /// <summary>
    /// Where the beast goes after the heal, or at once when it has nothing to heal.
    /// </summary>
    protected virtual ePawnState nextState { get { return ePawnState.Battle_Move; } }

    public override void EnterAction()
    {
        // A beast at full stamina has nothing to heal, so the skill is dropped and the beast walks on.
        if (this.owner.IsFullStamina)
        {
            this.skill.IsSkillOn = false;
            this.owner.SetCurrentState(this.nextState, false);
            return;
        }

        this.setSkillFinishCallBacks();
        this.setOnShootSkill();
        this.setOnFinishSkillAnimation(this.nextState);
        this.owner.SetAnimatorBySkill();
    }

    protected override void setOnShootSkill()
    {
        this.setShot((contactPos) =>
        {
            this.playSkillActiveSFX(eSFX_Priority.Normal);

            GameHost.HealToBeast(this.owner, this.skillAttr.Constant, (Vector3 pos, Transform parent) =>
            {
                this.playSkillFXByBuffType(pos, parent);
            });

            // The heal is instant, so the skill is over once it is applied.
            this.skill.OnSkillFinish();
        });
    }
}
