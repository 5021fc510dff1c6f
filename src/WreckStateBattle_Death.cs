/*
 * Final wreck state: entering it asks GameHost to check for a stage change.
 */
using UnityEngine;

public class WreckStateBattle_Death : FSMState
{
	public WreckStateBattle_Death(Pawn _owner)
	{
		owner = _owner;
	}

	public override void Enter()
	{
		GameHost.CheckStageChange(true);
	}

	public override void Doing() { }

	public override void Exit() { }
}
