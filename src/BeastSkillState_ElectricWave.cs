using UnityEngine;

/// <summary>
/// Electric wave sent along the ground ahead of the owner, AffectRange far, from a skill spot on the
/// way; the beast moves on after the animation.
/// </summary>
public class BeastSkillState_ElectricWave : BeastSkillPattern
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

            ProjectileAttr attr = this.getProjectileAttr(Vector3.zero);
            attr.TargetPosition = new Vector3(this.owner.transform.position.x + attr.AffectRange, 0, 0);

            this.shootProjectile(attr, contactPos, 0);
        });
    }
}
