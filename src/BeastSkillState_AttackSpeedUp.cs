/// <summary>
/// Owner's attack-speed buff: while the skill is on, Beast.Attack and BeastStateBattle_AfterAttack
/// speed up its attacks by Constant. It is fired, shown and ended as the gold buff is: it lasts
/// while the owner attacks its current target.
/// </summary>
public class BeastSkillState_AttackSpeedUp : BeastSkillState_AttackGoldUp
{
}
