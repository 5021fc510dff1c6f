/// <summary>
/// Lists projectile kinds grouped by prefix: None is 0, Beast 1–3, Skill 4–15, Boss 16–17,
/// SupportFire 18–20, SupplyBox 21 and Troop 22. Inserting a member renumbers every member after
/// it.
/// </summary>
public enum eProjectileType
{
	None,
	Beast_TankerAndClose,
	Beast_Long,
	Beast_Fly,
	Skill_SonicBoom,
	Skill_ThunderDrop,
	Skill_ThrowBolt,
	Skill_ThrowRock,
	Skill_CarpetBoming,
	Skill_Cyclone,
	Skill_PowerWave,
	Skill_ElectricWave,
	Skill_StrongFist,
	Skill_BoneRain,
	Skill_FireMissile,
	Skill_LaserBeam,
	Boss_Canon_Linear,
	Boss_Canon_Parabolic,
	SupportFire_DropFire,
	SupportFire_Healer,
	SupportFire_Attacker,
	SupplyBox_Meteor,
	Troop_Missile
}
