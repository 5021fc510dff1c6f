/*
 * Default close-range beast attack: one shared prefab, no effects, and a single empty sound name,
 * so RandomSoundFileName returns an empty string until a per-beast list replaces it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectileRes_Beast_TankerAndClose : ProjectileRes_Beast {
	public ProjectileRes_Beast_TankerAndClose() : base() {
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		ProjectilePrefab = projElements.ProjectilePlayer_Beast_TankerAndClose;
		ActiveFXPrefab = null;
		EndPerformFXPrefab = null;
		SoundFileNames = new List<string>() { string.Empty };
    }
}
