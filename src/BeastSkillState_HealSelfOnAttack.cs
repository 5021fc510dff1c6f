using UnityEngine;

/// <summary>
/// Tried at each attack: heals the owner by Constant of its max stamina, then the beast goes on
/// attacking. At full stamina the heal is skipped and the attack goes on without the skill animation.
/// </summary>
public class BeastSkillState_HealSelfOnAttack : BeastSkillState_HealSelf
{
    protected override ePawnState nextState { get { return ePawnState.Battle_Attack; } }
}
