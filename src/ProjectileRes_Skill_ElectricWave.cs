/*
 * Electric wave skill resource with start and hit effects, starting on the first prefab. It sets
 * no sound list, so RandomSoundFileName gives an empty string.
 */
using UnityEngine;

public class ProjectileRes_Skill_ElectricWave : ProjectileRes {
	public ProjectileRes_Skill_ElectricWave() : base() {		
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		ActiveFXPrefab = fxElements.BeastSkillElectricWaveActiveFX.gameObject;		
		ProjectilePrefab = projElements.ProjectilePlayer_Skill_ElectricWave;
		EndPerformFXPrefab = fxElements.BeastSkillElectricWaveHitFX.gameObject;
	}

	/// <summary>
	/// 1000020 restores the constructor pair and 1000021 picks the second prefab and hit effect.
	/// Any other ID keeps whichever pair was last set, since the factory shares one instance.
	/// </summary>
	public override void ChangeProjectilePrefabByBeastId(int beastId) {
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		if (beastId == 1000020) {						
			ProjectilePrefab = projElements.ProjectilePlayer_Skill_ElectricWave;
			EndPerformFXPrefab = fxElements.BeastSkillElectricWaveHitFX.gameObject;
		}

		if( beastId == 1000021 ) {			
			ProjectilePrefab = projElements.ProjectilePlayer_Skill_ElectricWave2;
			EndPerformFXPrefab = fxElements.BeastSkillElectricWaveHit2FX.gameObject;
		}
	}
}
