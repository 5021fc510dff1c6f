/*
 * Reports a hit once the projectile is closer to the target than its limit plus 0.5.
 */
using UnityEngine;

public class ProjectileJudge_TargetPosition : ProjectileJudge
{
    public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var projectilePos   = attr.Player.transform.position;
        var targetPos       = attr.TargetPosition;
        // This is the plain distance, not its square; e.g. a limit of 1 passes below 1.5.
        var sqrDistance     = (projectilePos - targetPos).magnitude;
        var limitMagnitude  = attr.LimitMagnitude + 0.5f;

        if (sqrDistance < limitMagnitude)
            return true;

        return false;
    }
}
