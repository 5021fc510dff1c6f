/*
 * Throw bolt skill resource with start and hit effects, starting on the first prefab. It sets no
 * sound list, so RandomSoundFileName gives an empty string.
 */
using UnityEngine;

public class ProjectileRes_Skill_ThrowBolt : ProjectileRes {	
	public ProjectileRes_Skill_ThrowBolt() : base() {		
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		ActiveFXPrefab = fxElements.BeastSkillThrowBoltActiveFX.gameObject;		
		ProjectilePrefab = projElements.ProjectilePlayer_Skill_ThrowBolt;
		EndPerformFXPrefab = fxElements.BeastSkillThrowBoltHitFx.gameObject;
	}

	/// <summary>
	/// 1000080 restores the constructor pair and 1000081 picks the second prefab and hit effect.
	/// Any other ID keeps whichever pair was last set, since the factory shares one instance.
	/// </summary>
	public override void ChangeProjectilePrefabByBeastId(int beastId) {
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		if (beastId == 1000080) {	
			ProjectilePrefab = projElements.ProjectilePlayer_Skill_ThrowBolt;
			EndPerformFXPrefab = fxElements.BeastSkillThrowBoltHitFx.gameObject;
		}

		if( beastId == 1000081 ) {			
			ProjectilePrefab = projElements.ProjectilePlayer_Skill_ThrowBolt2;
			EndPerformFXPrefab = fxElements.BeastSkillThrowBoltHit2Fx.gameObject;
		}
	}
}
