/// <summary>
/// Lists five ad reward kinds, numbered 0 to 4 in the order declared.
/// </summary>
public enum eRewardAD
{
	BuffGold,
	BuffAtt,
	BuffSpeed,
	GetCandy,
	LevelUpBonus
}
