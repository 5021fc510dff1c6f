/// <summary>
/// Lists two wreck kinds: Wreck is 0 and the default, Bollard is 1.
/// </summary>
public enum eWreckType
{
	Wreck,
	Bollard
}
