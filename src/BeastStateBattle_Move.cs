/*
 * Moves a beast each frame until it reaches a skill spot or can attack a wreck, then hands it to
 * the Battle_Skill state, which decides what to do. A spot is marked checked once reached, even if
 * its filter rejects the skill, so each spot triggers at most one attempt.
 */
using System.Linq;
using UnityEngine;

public class BeastStateBattle_Move : FSMState
{
	private Beast beast;

	private enum AttempMoveResult
	{
		Move,
		SkillSpotArrived,
		AttackSpotArrived,
	}

	public BeastStateBattle_Move(Pawn _owner)
	{
		owner = _owner;
		beast = owner as Beast;
	}

	public override void Enter()
	{
		beast.SetEnterMoveState();
	}

	public override void Doing()
	{
		switch (attempNextDoing())
		{
			case AttempMoveResult.Move:
				beast.Move();
				break;
			case AttempMoveResult.AttackSpotArrived:
			case AttempMoveResult.SkillSpotArrived:
				beast.SetCurrentState(ePawnState.Battle_Skill);
				break;
		}
	}

	public override void Exit()
	{
		beast.SetDisableAutoFaceMotion();
	}

	private AttempMoveResult attempNextDoing()
	{
		// Only the first unchecked spot in list order is tested, so later spots wait until the
		// beast's x passes this one.
		SkillTrySpotInfo skillSpotInfo = beast.Skill.TrySpots.FirstOrDefault(spotInfo => false == spotInfo.IsChecked);

		if (skillSpotInfo != null && skillSpotInfo.SpotPosX <= beast.transform.position.x)
		{
			skillSpotInfo.IsChecked = true;

			if (false == skillSpotInfo.IsFiltered(beast.Skill.Attribute.SkillType))
			{
				return AttempMoveResult.SkillSpotArrived;
			}
		}

		if (GameHost.AttemptAttackToWreck(beast))
		{
			return AttempMoveResult.AttackSpotArrived;
		}

		return AttempMoveResult.Move;
	}
}
