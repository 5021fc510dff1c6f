/// <summary>
/// Lists two troop fire modes: Normal is 0 and the default, Missile is 1.
/// </summary>
public enum eTroopFire
{
	Normal,
	Missile
}
