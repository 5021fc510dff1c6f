/*
 * Drops a projectile onto the owner's current target wreck, then goes on to Battle_Attack after
 * the skill animation.
 */
using UnityEngine;

public class BeastSkillState_ThunderDrop : BeastSkillPattern
{
    public BeastSkillState_ThunderDrop()
    {
    }

    public override void EnterAction()
    {
        this.setSkillFinishCallBacks();
        this.setOnShootSkill();
        this.setOnFinishSkillAnimation(ePawnState.Battle_Attack);
        this.owner.SetAnimatorBySkill();
    }
    
    public override void DoingAction()
    {
    }
    
    public override void ExitAction()
    {     
    }

    protected override void setOnShootSkill()
    {
        this.owner.OnShootSkill = (contactPos) =>
        {
            this.playSkillActiveSFX(eSFX_Priority.Normal);

            // With no target wreck, both the aim and the launch point fall back to the contact
            // position from the animation. With a target, both become the wreck's position.
            Vector3 targetPosition = this.owner.TargetWreck != null ? this.owner.TargetWreck.transform.position : contactPos;
            ProjectileAttr attr = this.getProjectileAttr(targetPosition);

            if(this.owner.TargetWreck != null)
            {
                contactPos = targetPosition;
            }
            this.shootProjectile(attr, contactPos, 0);
        };
    }
}
