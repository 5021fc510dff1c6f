/// <summary>
/// Lists two support fire directions: Left is 0 and the default, Right is 1.
/// </summary>
public enum eSupportFireDir
{
	Left,
	Right
}
