/*
 * Thunder drop skill resource with start and hit effects, starting on the first prefab. It sets no
 * sound list, so RandomSoundFileName gives an empty string.
 */
using UnityEngine;

public class ProjectileRes_Skill_ThunderDrop : ProjectileRes {
	public ProjectileRes_Skill_ThunderDrop() : base(){
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		ActiveFXPrefab = fxElements.BeastSkillThunderDropActiveFX.gameObject;		
		ProjectilePrefab = projElements.ProjectilePlayer_Skill_ThunderDrop;
		EndPerformFXPrefab = fxElements.BeastSkillThunderDropHitFX.gameObject;
	}

	/// <summary>
	/// 1000180 restores the constructor pair and 1000181 picks the second prefab and hit effect.
	/// Any other ID keeps whichever pair was last set, since the factory shares one instance.
	/// </summary>
	public override void ChangeProjectilePrefabByBeastId(int beastId) {
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		if (beastId == 1000180) {
			ProjectilePrefab = projElements.ProjectilePlayer_Skill_ThunderDrop;
			EndPerformFXPrefab = fxElements.BeastSkillThunderDropHitFX.gameObject;
		}

		if( beastId == 1000181 ) {
			ProjectilePrefab = projElements.ProjectilePlayer_Skill_ThunderDrop2;
			EndPerformFXPrefab = fxElements.BeastSkillThunderDropHit2FX.gameObject;
		}
	}
}
