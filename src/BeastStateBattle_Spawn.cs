/*
 * Holds a newly spawned beast still for a delay taken from the game data, then switches it to
 * Battle_Move. The timer advances only while the beast is not on standby, so standby time
 * lengthens the wait.
 */
using UnityEngine;

public class BeastStateBattle_Spawn : FSMState
{
	private Beast beast;
	private float elapsedTime;

	public BeastStateBattle_Spawn(Pawn _owner)
	{
		owner = _owner;
		beast = owner as Beast;
	}

	public override void Enter()
	{
		elapsedTime = 0;
		beast.PlayStat.SpawnDelay = GameHost.GameDB.GetBeastSpawnDelay();
		beast.Animator.SetBool("IsMove", false);
		beast.SetAnimationSpeed();
		beast.MoveBehaviorScore = GameHost.BehaviorScore.CameraMoveScorePeriods[eBehaviorState.ToMove_Move].Score;
	}

	public override void Doing()
	{
		if (beast.PlayStat.IsStandBy)
		{
			return;
		}

		elapsedTime += Time.deltaTime;

		if (elapsedTime >= beast.PlayStat.SpawnDelay)
		{
			beast.SetCurrentState(ePawnState.Battle_Move);
		}
	}

	public override void Exit() { }
}
