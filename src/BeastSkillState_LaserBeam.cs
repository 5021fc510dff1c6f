using UnityEngine;

/// <summary>
/// Laser beam fired straight ahead from the animation's contact position, AffectRange long, from a
/// skill spot on the way; the beast moves on after the animation.
/// </summary>
public class BeastSkillState_LaserBeam : BeastSkillPattern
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

            // The beam keeps the height it is fired at.
            ProjectileAttr attr = this.getProjectileAttr(Vector3.zero);
            attr.TargetPosition = new Vector3(contactPos.x + attr.AffectRange, contactPos.y, 0);

            this.shootProjectile(attr, contactPos, 0);
        });
    }
}
