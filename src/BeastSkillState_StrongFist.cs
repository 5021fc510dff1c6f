/*
 * Relies entirely on the base shoot and finish callbacks. After the skill animation the owner goes
 * on to Battle_Attack.
 */
using UnityEngine;

public class BeastSkillState_StrongFist : BeastSkillPattern
{     
    public BeastSkillState_StrongFist()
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
}
