/*
 * Troop missile resource: its prefab, a hit effect, and one empty sound name. Its constructor runs
 * the parameterless base constructor implicitly.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectileRes_Troop_Missile : ProjectileRes {
	public ProjectileRes_Troop_Missile()
    {
		var fxElements = App.Instance.FXElements;
		var projElements = App.Instance.ProjectilePlayerElements;

		ProjectilePrefab = projElements.ProjectilePlayer_Troop_Missile;
		ActiveFXPrefab = null;
		EndPerformFXPrefab = fxElements.Troop_Missile_HitFX.gameObject;
        SoundFileNames = new List<string>() { string.Empty };
    }
}
