/// <summary>
/// Lists thirty-one skill kinds with implicit values 0 to 30. NoSkill is 0 and the default, and
/// WindArrowAir2E is 30. Inserting a member shifts the number of every member after it.
/// </summary>
public enum eSkillType
{
	NoSkill,
	Rush,
	AttackGoldUp,
	AttackGoldUpWhole,
	OffensePowerUp,
	OffensePowerUpWhole,
	AttackSpeedUp,
	HealSelf,
	HealWhole,
	SonicBoom,
	ThunderDrop,
	Cyclone,
	ThrowBolt,
	CarpetBoming,
	ElectricWave,
	ThrowRock,
	PowerWave,
	LaserBeam,
	StrongFist,
	FireMissile,
	HealSelf_OnAttack,
	BoneRain,
	PrickleRise,
	PrickleDrop,
	BatCyclone,
	AttackHPStrongest, AttackRandomEnemy, AttackSpeedUp2x, Kamikaze, Missile3Round, WindArrowAir2E
}
