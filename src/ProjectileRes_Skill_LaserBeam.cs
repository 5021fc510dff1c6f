/*
 * Laser beam skill resource with no start effect, starting on the first prefab and hit effect. It
 * sets no sound list.
 */
using UnityEngine;

public class ProjectileRes_Skill_LaserBeam : ProjectileRes {
	public ProjectileRes_Skill_LaserBeam() : base() {
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		ActiveFXPrefab = null;		
		ProjectilePrefab = projElements.ProjectilePlayer_Skill_LaserBeam;
		EndPerformFXPrefab = fxElements.BeastSkillLaserBeamHitFX.gameObject;
	}

	/// <summary>
	/// 1000200 restores the constructor pair and 1000201 picks the second prefab and hit effect.
	/// Other IDs keep whichever pair was last set on this shared instance.
	/// </summary>
	public override void ChangeProjectilePrefabByBeastId(int beastId) {
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		if (beastId == 1000200) {
			ProjectilePrefab = projElements.ProjectilePlayer_Skill_LaserBeam;
			EndPerformFXPrefab = fxElements.BeastSkillLaserBeamHitFX.gameObject;
		}

		if( beastId == 1000201 ) {
			ProjectilePrefab = projElements.ProjectilePlayer_Skill_LaserBeam2;
			EndPerformFXPrefab = fxElements.BeastSkillLaserBeamHit2FX.gameObject;
		}
	}
}
