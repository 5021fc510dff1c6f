/*
 * Reports a hit once the projectile has dropped to or below the target Y, ignoring X; equality
 * counts as reached.
 */
using UnityEngine;

public class ProjectileJudge_TargetPositionY : ProjectileJudge
{
    public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var projectilePosY  = attr.Player.transform.position.y;
        var targetPosY      = attr.TargetPosition.y;

        if (projectilePosY <= targetPosY)
            return true;

        return false;
    }
}
