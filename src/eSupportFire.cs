/// <summary>
/// Lists three support fire kinds: DropFire is 0, Healer is 1, Attacker is 2.
/// </summary>
public enum eSupportFire
{
	DropFire,
	Healer,
	Attacker
}
