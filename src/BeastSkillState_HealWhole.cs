using UnityEngine;

/// <summary>
/// Heals every beast in the battle by Constant of its own max stamina, then the owner moves on.
/// </summary>
public class BeastSkillState_HealWhole : BeastSkillPattern
{
    public override void EnterAction()
    {
        this.setSkillFinishCallBacks();
        this.setOnShootSkill();
        this.setOnFinishSkillAnimation(ePawnState.Battle_Move);
        this.owner.SetAnimatorBySkill();
    }

    protected override void setOnShootSkill()
    {
        this.setShot((contactPos) =>
        {
            this.playSkillActiveSFX(eSFX_Priority.Normal);

            GameHost.HealToWholeBeast(this.skillAttr.Constant, (Vector3 pos, Transform parent) =>
            {
                this.playSkillFXByBuffType(pos, parent);
            });

            this.skill.OnSkillFinish();
        });
    }
}
