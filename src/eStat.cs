/// <summary>
/// Lists stat kinds numbered 0 to 8; Nothing is declared last with value 8, not zero.
/// </summary>
public enum eStat
{
	Power,
	Def,
	MoveSpeed,
	Recovery,
	LootChance,
	LootRatio,
	CriChance,
	CriRatio,
	Nothing
}
