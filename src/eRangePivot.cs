/// <summary>
/// Lists three pivot positions: Left is 0 and the default, Center is 1, Right is 2.
/// </summary>
public enum eRangePivot
{
	Left,
	Center,
	Right
}
