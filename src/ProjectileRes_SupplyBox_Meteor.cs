/*
 * Meteor supply-box resource: its prefab, a building-damage end effect, no start effect, and one
 * empty sound name, which RandomSoundFileName always returns.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectileRes_SupplyBox_Meteor : ProjectileRes {
	public ProjectileRes_SupplyBox_Meteor() : base() {
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		ProjectilePrefab = projElements.ProjectilePlayer_SupplyBox_Meteor;
		ActiveFXPrefab = null;
		EndPerformFXPrefab = fxElements.BuildingDamagedFX.gameObject;
		SoundFileNames = new List<string>() { string.Empty };
	}
}
