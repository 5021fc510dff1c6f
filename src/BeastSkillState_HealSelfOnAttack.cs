using UnityEngine;

/// <summary>
/// Tried at each attack: heals the owner by Constant of its max stamina, then the beast goes on
/// attacking.
/// </summary>
public class BeastSkillState_HealSelfOnAttack : BeastSkillPattern
{
    public override void EnterAction()
    {
        // At full stamina the heal is skipped and the attack goes on without the skill animation.
        if (this.owner.IsFullStamina)
        {
            this.skill.IsSkillOn = false;
            this.owner.SetCurrentState(ePawnState.Battle_Attack, false);
            return;
        }

        this.setSkillFinishCallBacks();
        this.setOnShootSkill();
        this.setOnFinishSkillAnimation(ePawnState.Battle_Attack);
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

            this.skill.OnSkillFinish();
        });
    }
}
