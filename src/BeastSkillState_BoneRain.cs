using UnityEngine;

/// <summary>
/// Bones rain down on the current target wreck.
/// </summary>
public class BeastSkillState_BoneRain : BeastSkillPattern
{
    public override void EnterAction()
    {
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

            // The rain starts over the target wreck; without one it falls at the contact position.
            Vector3 targetPosition = this.owner.TargetWreck != null ? this.owner.TargetWreck.transform.position : contactPos;
            ProjectileAttr attr = this.getProjectileAttr(targetPosition);

            this.shootProjectile(attr, targetPosition, 0);
        });
    }
}
