/*
 * Keeps one shared resource instance per projectile type, built in Initialize, and hands them out
 * by type. The beast-ID lookup changes that shared instance in place, so the prefab it picks stays
 * for every later reader of that type until another beast ID changes it. A separate table maps
 * beast IDs to a normal attack flavor.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectileResFactory {
	public ProjectileRes this[eProjectileType type] {
		get {
			// Returns null for a type Initialize did not register.
			if (projectileResources.ContainsKey(type) == false) {
				return null;
			}

			return projectileResources[type];
		}
	}
	
	private Dictionary<eProjectileType, ProjectileRes> projectileResources;

	/// <summary>
	/// Replaces the whole table, so calling it again drops the earlier instances and any per-beast
	/// changes made to them. Each constructor reads the App.Instance element tables, so those must
	/// be ready first.
	/// </summary>
	public void Initialize() {
		projectileResources = new Dictionary<eProjectileType, ProjectileRes>() {
			{eProjectileType.Beast_TankerAndClose, new ProjectileRes_Beast_TankerAndClose() },
			{eProjectileType.Beast_Long, new ProjectileRes_Beast_Long() },
			{eProjectileType.Beast_Fly, new ProjectileRes_Beast_Fly() },
			{eProjectileType.Skill_SonicBoom, new ProjectileRes_Skill_SonicBoom() },
			{eProjectileType.Skill_ThunderDrop, new ProjectileRes_Skill_ThunderDrop() },
			{eProjectileType.Skill_ThrowBolt, new ProjectileRes_Skill_ThrowBolt() },
			{eProjectileType.Skill_ThrowRock, new ProjectileRes_Skill_ThrowRock() },
			{eProjectileType.Skill_CarpetBoming, new ProjectileRes_Skill_CarpetBoming() },
			{eProjectileType.Skill_Cyclone, new ProjectileRes_Skill_Cyclone() },
			{eProjectileType.Skill_ElectricWave, new ProjectileRes_Skill_ElectricWave() },
			{eProjectileType.Skill_PowerWave, new ProjectileRes_Skill_PowerWave() },
			{eProjectileType.Skill_StrongFist, new ProjectileRes_Skill_StrongFist() },
			{eProjectileType.Skill_BoneRain, new ProjectileRes_Skill_BoneRain() },
			{eProjectileType.Skill_FireMissile, new ProjectileRes_Skill_FireMissile() },
			{eProjectileType.Skill_LaserBeam, new ProjectileRes_Skill_LaserBeam() },

			{eProjectileType.SupportFire_DropFire, new ProjectileRes_SupportFire_DropFire() },
			{eProjectileType.SupportFire_Healer, new ProjectileRes_SupportFire_Healer() },
			{eProjectileType.SupportFire_Attacker, new ProjectileRes_SupportFire_Attacker() },

			{eProjectileType.SupplyBox_Meteor, new ProjectileRes_SupplyBox_Meteor() },

            {eProjectileType.Troop_Missile, new ProjectileRes_Troop_Missile()}

		};
	}

	/// <summary>
	/// Makes no copy: it calls the hook on the stored instance and returns that same object. For
	/// BoneRain, passing 1000191 leaves the stored instance on the second prefab until 1000190 is
	/// passed.
	/// </summary>
	public ProjectileRes GetProjectileResByBeastID( eProjectileType type, int beastId ) {		
		ProjectileRes projectileRes = this[type];

        projectileRes.ChangeProjectilePrefabByBeastId(beastId);

        return projectileRes;
	}

	public eBeastNormalProjectileType getNormalProjectileTypeByBeastID( int beastId ) {
		eBeastNormalProjectileType type = eBeastNormalProjectileType.None;

		// IDs come in pairs that share a flavor, for example 1000040 and 1000041 both give Fire.
		// Any unlisted ID falls to Normal, so None is never returned.
		switch(beastId){
		case 1000030:
		case 1000031:
			type = eBeastNormalProjectileType.Poison;
			break;
		case 1000040:
		case 1000041:
			type = eBeastNormalProjectileType.Fire;
			break;
		case 1000060:
		case 1000061:
			type = eBeastNormalProjectileType.Energy;
			break;
		case 1000080:
		case 1000081:
			type = eBeastNormalProjectileType.Normal;
			break;
		case 1000110:
		case 1000111:
			type = eBeastNormalProjectileType.Wind;
			break;
		case 1000120:
		case 1000121:
			type = eBeastNormalProjectileType.Energy;
			break;
		case 1000150:
		case 1000151:
			type = eBeastNormalProjectileType.Poison;
			break;
		case 1000160:
		case 1000161:
			type = eBeastNormalProjectileType.Normal;
			break;
		case 1000190:
		case 1000191:
			type = eBeastNormalProjectileType.Fire;
			break;
		case 1000200:
			type = eBeastNormalProjectileType.Laser;
			break;
		case 1000201:
			type = eBeastNormalProjectileType.Laser;
			break;
		default:
			type = eBeastNormalProjectileType.Normal;
			break;
		}

		return type;
	}
}
