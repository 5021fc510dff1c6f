/*
 * Power wave skill resource with a wreck-damage end effect. It has no override, so a beast-ID
 * lookup leaves it unchanged.
 */
using UnityEngine;

public class ProjectileRes_Skill_PowerWave : ProjectileRes {
	public ProjectileRes_Skill_PowerWave() : base() {
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		ActiveFXPrefab = null;
		ProjectilePrefab = projElements.ProjectilePlayer_Skill_PowerWave;
		EndPerformFXPrefab = fxElements.WreckDamagedByBeastSkillFX.gameObject;
	}
}
