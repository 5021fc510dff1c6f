/// <summary>
/// Lists nine supply box kinds, implicitly numbered from Gold at 0 through Ads at 8.
/// </summary>
public enum eSupplyBoxType
{
	Gold,
	SuperGold,
	Meat,
	Candy,
	BeastHeal,
	BeastSuperHeal,
	Meteo,
	SpeedUp,
	Ads
}
