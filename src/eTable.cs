/// <summary>
/// Lists eighteen table identifiers numbered 0 to 17, with Index first at 0 and Localize last at
/// 17.
/// </summary>
public enum eTable
{
	Index,
	Wreck,
	Beast,
	EquipItem,
	BattleFactor,
	CriChanceGold,
	BattleFactorGem,
	CriChanceGem,
	CreatorFactor,
	CreatorAuto,
	LobbySpace,
	CreatorUpgrade,
	UpgradeChance,
	AccountLevel,
	Shop,
	Quest,
	Invention,
	Localize
}
