using UnityEngine;

/// <summary>
/// Owner's gold buff: while the skill is on, GameData.GetBeastHitLootGold raises the gold its hits
/// take by Constant. It lasts while the owner attacks its current target.
/// </summary>
public class BeastSkillState_AttackGoldUp : BeastSkillPattern
{
    public override void EnterAction()
    {
        this.setOnShootSkill();
        this.setOnFinishSkillAnimation(ePawnState.Battle_Attack);
        this.owner.SetAnimatorBySkill();
    }

    protected override void setOnShootSkill()
    {
        this.setShot((contactPos) =>
        {
            this.playSkillActiveSFX(eSFX_Priority.Normal);

            // The effect follows the owner and is stopped when the buff ends.
            GameObject fxObj = this.playSkillFXByBuffType(this.owner.transform.position, this.owner.transform);
            this.setSkillFinishCallBacks(fxObj);
            this.setSkillFinishOnTargetLeft();
        });
    }
}
