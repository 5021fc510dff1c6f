/// <summary>
/// Lists two troop roles: Ground is 0 and the default, Fly is 1.
/// </summary>
public enum eTroopRole
{
	Ground,
	Fly
}
