/// <summary>
/// Lists five spawn areas numbered 0 to 4; Prob is zero, so it is the default.
/// </summary>
public enum eSpawnArea
{
	Prob,
	FrontTroop,
	Wreck,
	BehindTroop,
	Boss
}
