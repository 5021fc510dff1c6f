/// <summary>
/// Cyclone that travels from the owner to its target wreck and hits it again and again on the
/// way. Uses the base class shot toward the target; after the animation the beast attacks.
/// </summary>
public class BeastSkillState_Cyclone : BeastSkillPattern
{
    public override void EnterAction()
    {
        this.setSkillFinishCallBacks();
        this.setOnShootSkill();
        this.setOnFinishSkillAnimation(ePawnState.Battle_Attack);
        this.owner.SetAnimatorBySkill();
    }
}
