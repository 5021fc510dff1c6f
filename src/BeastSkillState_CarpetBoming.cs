/// <summary>
/// Bombing run from the owner onto its target wreck. Uses the base class shot toward the target;
/// after the animation the beast attacks.
/// </summary>
public class BeastSkillState_CarpetBoming : BeastSkillPattern
{
    public override void EnterAction()
    {
        this.setSkillFinishCallBacks();
        this.setOnShootSkill();
        this.setOnFinishSkillAnimation(ePawnState.Battle_Attack);
        this.owner.SetAnimatorBySkill();
    }
}
