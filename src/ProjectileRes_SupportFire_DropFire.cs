/*
 * Drop-fire support resource: its prefab, an explosion end effect, no start effect, and one empty
 * sound name, which RandomSoundFileName always returns.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectileRes_SupportFire_DropFire : ProjectileRes {
	public ProjectileRes_SupportFire_DropFire() : base() {
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;
		
		ProjectilePrefab = projElements.ProjectilePlayer_SupportFire_DropFire;
		ActiveFXPrefab = null;
		EndPerformFXPrefab = fxElements.SupportFireDropFireExpFX.gameObject;
	    SoundFileNames = new List<string>() { string.Empty };
    }
}
