/// <summary>
/// Wreck spawn state; every callback is empty, so the wreck simply waits.
/// </summary>
public class WreckStateBattle_Spawn : FSMState
{
	public WreckStateBattle_Spawn(Pawn _owner)
	{
		owner = _owner;
	}

	public override void Enter() { }

	public override void Doing() { }

	public override void Exit() { }
}
