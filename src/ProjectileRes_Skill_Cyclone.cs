/*
 * Cyclone skill resource with start and hit effects, starting on the first prefab. It sets no
 * sound list, so RandomSoundFileName gives an empty string.
 */
using UnityEngine;

public class ProjectileRes_Skill_Cyclone : ProjectileRes {
	public ProjectileRes_Skill_Cyclone() : base() {		
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		ActiveFXPrefab = fxElements.BeastSkillCycloneActiveFX.gameObject;		
		ProjectilePrefab = projElements.ProjectilePlayer_Skill_Cyclone;
		EndPerformFXPrefab = fxElements.BeastSkillCycloneHitFX.gameObject;
	}

	/// <summary>
	/// 1000150 restores the constructor pair and 1000151 picks the second prefab and hit effect.
	/// Other IDs keep the last pair set on this shared instance.
	/// </summary>
	public override void ChangeProjectilePrefabByBeastId(int beastId) {
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		if (beastId == 1000150) {
			ProjectilePrefab = projElements.ProjectilePlayer_Skill_Cyclone;
			EndPerformFXPrefab = fxElements.BeastSkillCycloneHitFX.gameObject;
		}

		if( beastId == 1000151 ) {
			ProjectilePrefab = projElements.ProjectilePlayer_Skill_Cyclone2;
			EndPerformFXPrefab = fxElements.BeastSkillCycloneHit2FX.gameObject;
		}
	}
}
