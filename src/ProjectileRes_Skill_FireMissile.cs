/*
 * Fire missile skill resource with no start effect and a wreck-damage end effect. Because it sets
 * no sound list, RandomSoundFileName gives an empty string.
 */
using UnityEngine;

public class ProjectileRes_Skill_FireMissile : ProjectileRes {
	public ProjectileRes_Skill_FireMissile() : base() {		
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;
		
		ActiveFXPrefab = null;		
		ProjectilePrefab = projElements.ProjectilePlayer_Skill_FireMissile;
		EndPerformFXPrefab = fxElements.WreckDamagedByBeastSkillFX.gameObject;
	}

	/// <summary>
	/// Only the prefab varies: 1000110 gives the first and 1000111 the second, while the end effect
	/// stays the same for both. Other IDs keep the last prefab set.
	/// </summary>
	public override void ChangeProjectilePrefabByBeastId(int beastId) {
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		if (beastId == 1000110) {
			ProjectilePrefab = projElements.ProjectilePlayer_Skill_FireMissile;
		}

		if( beastId == 1000111 ) {
			ProjectilePrefab = projElements.ProjectilePlayer_Skill_FireMissile2;
		}
	}
}
