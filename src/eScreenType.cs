/// <summary>
/// Lists four screen aspect types numbered 0 to 3, ending with Wide3_4 at 3.
/// </summary>
public enum eScreenType
{
	Wide16_9,
	Wide16_10,
	Wide18_9,
	Wide3_4
}
