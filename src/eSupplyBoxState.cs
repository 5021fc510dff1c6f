/// <summary>
/// Lists supply box states numbered 0 to 4; NotAppear is zero, so it is the default.
/// </summary>
public enum eSupplyBoxState
{
	NotAppear,
	NotActive,
	Active,
	Touched,
	ArrivedFinishPos
}
