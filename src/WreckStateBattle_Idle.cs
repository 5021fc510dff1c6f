/// <summary>
/// Idle wreck state; its Enter, Doing and Exit do nothing.
/// </summary>
public class WreckStateBattle_Idle : FSMState
{
	public WreckStateBattle_Idle(Wreck _owner)
	{
		owner = _owner;
	}

	public override void Enter() { }

	public override void Doing() { }

	public override void Exit() { }
}
