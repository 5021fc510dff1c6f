/*
 * Sonic boom skill resource with start and hit effects, starting on the first prefab. It sets no
 * sound list, so RandomSoundFileName gives an empty string.
 */
using UnityEngine;

public class ProjectileRes_Skill_SonicBoom : ProjectileRes {	
	public ProjectileRes_Skill_SonicBoom() : base() {		
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		ActiveFXPrefab = fxElements.BeastSkillSonicBoomActiveFX.gameObject;		
		ProjectilePrefab = projElements.ProjectilePlayer_Skill_SonicBoom;
		EndPerformFXPrefab = fxElements.BeastSkillSonicBoomHitFX.gameObject;
	}

	/// <summary>
	/// 1000070 restores the constructor pair and 1000071 picks the second prefab and hit effect.
	/// Any other ID keeps whichever pair was last set, because the factory shares one instance.
	/// </summary>
	public override void ChangeProjectilePrefabByBeastId(int beastId) {
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		if (beastId == 1000070) {			
			ProjectilePrefab = projElements.ProjectilePlayer_Skill_SonicBoom;
			EndPerformFXPrefab = fxElements.BeastSkillSonicBoomHitFX.gameObject;
		}

        if( beastId == 1000071 ) {			
			ProjectilePrefab = projElements.ProjectilePlayer_Skill_SonicBoom2;
			EndPerformFXPrefab = fxElements.BeastSkillSonicBoomHit2FX.gameObject;
		}
	}
}
