/*
 * Holds what one projectile type plays with: the behavior objects, the projectile prefab, the
 * start and end effect prefabs, and the hit sound names. Subclasses fill these in their
 * constructors and may override the beast-ID hook to swap visuals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ProjectileRes {
    public ProjectileMove OnMove;
    public ProjectileJudge OnJudge;
    public ProjectilePerform OnPerform;
    public ProjectilePlayer ProjectilePrefab;

    public GameObject ActiveFXPrefab;
    public GameObject EndPerformFXPrefab;

    public List<string> SoundFileNames;

    public ProjectileRes() {
        OnMove = null;
        OnJudge = null;
        OnPerform = null;
        ActiveFXPrefab = null;
        ProjectilePrefab = null;
        EndPerformFXPrefab = null;
        SoundFileNames = null;
    }

    /// <summary>
    /// Copies references, not contents, so the new instance shares the source's behavior objects
    /// and its sound list object.
    /// </summary>
    public ProjectileRes(ProjectileRes resInfo) {
        OnMove = resInfo.OnMove;
        OnJudge = resInfo.OnJudge;
        OnPerform = resInfo.OnPerform;
        ActiveFXPrefab = resInfo.ActiveFXPrefab;
        ProjectilePrefab = resInfo.ProjectilePrefab;
        EndPerformFXPrefab = resInfo.EndPerformFXPrefab;
        SoundFileNames = resInfo.SoundFileNames;
    }

    public string RandomSoundFileName {
        get {
            if( SoundFileNames == null )
                return string.Empty;

            // Integer Random.Range excludes the upper bound, so a two-name list gives index 0 or
            // 1.
            int index = UnityEngine.Random.Range(0, SoundFileNames.Count);

            return SoundFileNames[index];
        }
    }

    /// <summary>
    /// Does nothing here; skill subclasses override it to pick a prefab and hit effect per beast
    /// ID.
    /// </summary>
    public virtual void ChangeProjectilePrefabByBeastId(int beastID) {

    }

    public void StopAllBehaviors() { 
		OnMove.AllStop();
		OnJudge.AllStop();
		OnPerform.AllStop();
	}
}
