/*
 * Attacker support-fire resource with a building-damage end effect. With two sound names in the
 * list, each RandomSoundFileName read picks one of the two at random.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectileRes_SupportFire_Attacker : ProjectileRes {
	public ProjectileRes_SupportFire_Attacker() : base() {
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		ProjectilePrefab = projElements.ProjectilePlayer_SupportFire_Attacker;
		ActiveFXPrefab = null;
		EndPerformFXPrefab = fxElements.BuildingDamagedFX.gameObject;
        SoundFileNames = new List<string>() { "Battle_Support_Attacker_SkillHit_01", "Battle_Support_Attacker_SkillHit_02" };
    }
}
