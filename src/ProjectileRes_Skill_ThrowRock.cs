/*
 * Throw rock skill resource with start and hit effects. It has no override, so a beast-ID lookup
 * leaves it unchanged.
 */
using UnityEngine;

public class ProjectileRes_Skill_ThrowRock : ProjectileRes {
	public ProjectileRes_Skill_ThrowRock() : base() {
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		ActiveFXPrefab = fxElements.BeastSkillThrowRockActiveFX.gameObject;		
		ProjectilePrefab = projElements.ProjectilePlayer_Skill_ThrowRock;
		EndPerformFXPrefab = fxElements.BeastSkillThrowRockHitFX.gameObject;
    }
}
