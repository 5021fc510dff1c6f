/// <summary>
/// Lists support fire battler states numbered 0 to 4, with Spawn first and ExitBattle last.
/// </summary>
public enum eSupportFireBattlerState
{
	Spawn,
	Idle,
	Move,
	DoAct,
	ExitBattle
}
