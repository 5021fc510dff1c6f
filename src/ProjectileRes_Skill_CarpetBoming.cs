/*
 * Carpet bombing skill resource with a start effect and no end effect. It has no override, so a
 * beast-ID lookup leaves it unchanged.
 */
using UnityEngine;

public class ProjectileRes_Skill_CarpetBoming : ProjectileRes {
	public ProjectileRes_Skill_CarpetBoming() : base() {
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		ActiveFXPrefab = fxElements.BeastSkillCarpetBombingActiveFX.gameObject;
		ProjectilePrefab = projElements.ProjectilePlayer_Skill_CarpetBoming;
		EndPerformFXPrefab = null;
	}
}
