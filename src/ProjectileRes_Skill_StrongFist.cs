/*
 * Strong fist skill resource with no start effect and a wreck-damage end effect. Because it sets
 * no sound list, RandomSoundFileName gives an empty string.
 */
using UnityEngine;

public class ProjectileRes_Skill_StrongFist : ProjectileRes {
	public ProjectileRes_Skill_StrongFist() : base() {
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		ActiveFXPrefab = null;		
		ProjectilePrefab = projElements.ProjectilePlayer_Skill_StrongFist;
		EndPerformFXPrefab = fxElements.WreckDamagedByBeastSkillFX.gameObject;
	}

	/// <summary>
	/// Only the prefab varies: 1000130 gives the first and 1000131 the second, while the end effect
	/// is shared by both. Other IDs keep the last prefab set.
	/// </summary>
	public override void ChangeProjectilePrefabByBeastId(int beastId) {
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		if (beastId == 1000130) {
			ProjectilePrefab = projElements.ProjectilePlayer_Skill_StrongFist;
		}

		if( beastId == 1000131 ) {
			ProjectilePrefab = projElements.ProjectilePlayer_Skill_StrongFist2;
		}
	}
}
