/*
 * Healer support-fire resource with an in-range heal end effect. Its list has one sound name, so
 * RandomSoundFileName always returns that name.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectileRes_SupportFire_Healer : ProjectileRes {
	public ProjectileRes_SupportFire_Healer() : base() {
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		ProjectilePrefab = projElements.ProjectilePlayer_SupportFire_Healer;
		ActiveFXPrefab = null;
		EndPerformFXPrefab = fxElements.SupportFireHealInRangeFX.gameObject;
        SoundFileNames = new List<string>() { "Battle_Support_Healer_Skill_Hit" };
    }
}
