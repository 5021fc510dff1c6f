/// <summary>
/// Lists scene identifiers; Lobby is zero, so it is the default, and Initialize comes last.
/// </summary>
public enum eScene
{
	Lobby,
	Battle,
	World,
	Title,
	Initialize
}
