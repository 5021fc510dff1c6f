/*
 * Default long-range beast attack: the Long_Normal prefab, no effects, and one empty sound name,
 * which RandomSoundFileName returns until the list is replaced.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectileRes_Beast_Long : ProjectileRes_Beast {
	public ProjectileRes_Beast_Long() : base() {
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		ProjectilePrefab = projElements.ProjectilePlayer_Beast_Long_Normal;
		ActiveFXPrefab = null;
		EndPerformFXPrefab = null;
		SoundFileNames = new List<string>() { string.Empty };
	}
}
