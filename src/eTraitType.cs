/// <summary>
/// Gives trait codes explicit values: NoTrait is 0, and the others step by ten from 111010 to
/// 111100.
/// </summary>
public enum eTraitType
{
	NoTrait = 0,
	AddAttCount = 111010,
	Faster = 111020,
	Splash = 111030,
	CrossSplash = 111040,
	Death = 111050,
	AddAttPower = 111060,
	DotDamage = 111070,
	ExploDeath = 111080,
	AddCriChance = 111090,
	AddCriPower = 111100
}
