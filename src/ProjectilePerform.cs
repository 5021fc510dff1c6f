/*
 * Base for the hit effects that a move starts. Subclasses implement the main perform and may
 * override the extra step, which does nothing by default. They share a hit-sound helper that skips
 * a null sound list or an empty chosen name.
 */
using System.Collections;
using UnityEngine;

public abstract class ProjectilePerform : MonoBehaviour
{
    public abstract IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr);

    public virtual IEnumerator ExtraExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        yield break;
    }

    protected void playHitSFX(ProjectileRes resInfo)
    {
        if (resInfo.SoundFileNames == null)
            return;

        var file = resInfo.RandomSoundFileName;
        if (string.IsNullOrEmpty(file))
            return;

        GameHost.PlaySFX(eSFX_Priority.Normal, file);
    }

    public void AllStop()
    {
        StopAllCoroutines();
    }

    void OnDisable()
    {
        AllStop();
    }

    void OnDestroy()
    {
        AllStop();
    }
}
