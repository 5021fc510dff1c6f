/// <summary>
/// Gives explicit priority values, ordered High 100 above Normal 50 above Low 0.
/// </summary>
public enum eSFX_Priority
{
	High = 100,
	Normal = 50,
	Low = 0
}
