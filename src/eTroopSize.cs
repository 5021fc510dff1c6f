/// <summary>
/// Lists two troop sizes: Normal is 0 and the default, Large is 1.
/// </summary>
public enum eTroopSize
{
	Normal,
	Large
}
