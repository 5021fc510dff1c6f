/*
 * Fires a horizontal projectile when the skill animation reaches its shoot point, then returns to
 * Battle_Move when the animation ends. The projectile aims MoveDist to the right of the owner at y
 * and z zero.
 */
using UnityEngine;

public class BeastSkillState_PowerWave : BeastSkillPattern
{
    public BeastSkillState_PowerWave()
    {
    }

    public override void EnterAction()
    {
        this.setSkillFinishCallBacks();
        this.setOnShootSkill();
        this.setOnFinishSkillAnimation(ePawnState.Battle_Move);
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
            attr.TargetPosition = new Vector3(this.owner.transform.position.x + attr.MoveDist, 0, 0);

            // The contact position passed in is overwritten. The shot starts 2 units ahead of the
            // owner at the y of lane index 2, so an owner at x 10 fires from x 12.
            contactPos = this.owner.transform.position;
            contactPos.x += 2f;
            contactPos.y = GameHost.BattleLaneHandler[2].y;
            
            this.shootProjectile(attr, contactPos, 0);
        };
    }
}
