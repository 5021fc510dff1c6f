/*
 * Throws a projectile from the contact position that the animation reports and returns to
 * Battle_Idle when the skill animation ends.
 */
using UnityEngine;

public class BeastSkillState_ThrowRock : BeastSkillPattern
{
    private ProjectilePlayer projectilePayer;
    
    public BeastSkillState_ThrowRock()
    {
    }
   
    public override void EnterAction()
    {
        this.setSkillFinishCallBacks();
        this.setOnShootSkill();
        this.setOnFinishSkillAnimation(ePawnState.Battle_Idle);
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

            ProjectileAttr attr = this.getProjectileAttr(Vector3.zero);
            // The target keeps only the x offset. With the owner at x 4 and MoveDist 10 the target
            // is (14, 0, 0), and the owner's own y and z are dropped.
            attr.TargetPosition = new Vector3(this.owner.transform.position.x + attr.MoveDist, 0, 0);
            this.shootProjectile(attr, contactPos, 0);
        };
    }
}
