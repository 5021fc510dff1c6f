/// <summary>
/// Lists sound-effect categories Battle, UI and ETC, numbered 0, 1 and 2.
/// </summary>
public enum eSFXType
{
	Battle,
	UI,
	ETC
}
