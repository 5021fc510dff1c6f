/// <summary>
/// Lists two spawn sizes: Normal is 0 and the default, Large is 1.
/// </summary>
public enum eSpawnObjectSize
{
	Normal,
	Large
}
