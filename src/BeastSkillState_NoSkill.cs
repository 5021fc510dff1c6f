/// <summary>
/// For beasts without a skill. Its chance is 0, so the state is not normally reached; if it is,
/// nothing is cast and the beast attacks the wreck it reached.
/// </summary>
public class BeastSkillState_NoSkill : BeastSkillPattern
{
    public override void EnterAction()
    {
        this.skill.IsSkillOn = false;
        this.owner.SetCurrentState(ePawnState.Battle_Attack, false);
    }
}
