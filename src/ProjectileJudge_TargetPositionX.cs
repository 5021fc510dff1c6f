/*
 * Reports a hit once the projectile's X has reached or passed the target X, ignoring Y; equality
 * counts as reached.
 */
using UnityEngine;

public class ProjectileJudge_TargetPositionX : ProjectileJudge
{
    public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var projectilePosX  = attr.Player.transform.position.x;
        var targetPosX      = attr.TargetPosition.x;

        if (projectilePosX >= targetPosX)
            return true;

        return false;
    }
}
