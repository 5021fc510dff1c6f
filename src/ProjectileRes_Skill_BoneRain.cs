/*
 * Bone rain skill resource, starting on the first prefab and hit effect. It sets no sound list, so
 * RandomSoundFileName returns an empty string.
 */
using UnityEngine;

public class ProjectileRes_Skill_BoneRain : ProjectileRes {
	public ProjectileRes_Skill_BoneRain() : base() {		
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		ActiveFXPrefab = null;		
		ProjectilePrefab = projElements.ProjectilePlayer_Skill_BoneRain;
		EndPerformFXPrefab = fxElements.BeastSkillBoneRainHitFX.gameObject;
	}

	/// <summary>
	/// 1000190 restores the constructor pair and 1000191 picks the second prefab and hit effect.
	/// Any other ID leaves whichever pair was set last, because the factory holds one shared
	/// instance.
	/// </summary>
	public override void ChangeProjectilePrefabByBeastId(int beastId) {
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		if (beastId == 1000190) {			
			ProjectilePrefab = projElements.ProjectilePlayer_Skill_BoneRain;
			EndPerformFXPrefab = fxElements.BeastSkillBoneRainHitFX.gameObject;
		}

        if( beastId == 1000191 ) {			
			ProjectilePrefab = projElements.ProjectilePlayer_Skill_BoneRain2;
			EndPerformFXPrefab = fxElements.BeastSkillBoneRainHit2FX.gameObject;
		}
	}
}
