/*
 * Moves a projectile at constant velocity until its swept path comes within the limit distance of
 * the target, judging after each step and starting the perform on a hit. Without a hit, the finish
 * callback runs once and is swapped for a no-op.
 */
using System.Collections;
using UnityEngine;

public class ProjectileMove_StraightLine : ProjectileMove
{
    public override IEnumerator ExecuteMove(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var projectileTrans = attr.Player.transform;

        var force           = attr.Force;
        var moveDir         = (Vector2)attr.FireDir;
        var moveForce       = new Vector3(moveDir.x, moveDir.y, 0) * force;

        var limitMagnitude  = attr.LimitMagnitude;
        var projectilePos   = projectileTrans.position;

        var targetPos       = attr.TargetPosition;
        var distance        = (projectilePos - targetPos).magnitude;

        // This local hides the inherited field, so the base's flag is left untouched by this move.
        var didAttack       = false;

        while (distance > limitMagnitude)
        {
            yield return null;

            var previousPos = projectileTrans.position;
            projectileTrans.position += moveForce * Time.deltaTime;
            // Distance is measured along the path covered by each move, so a fast projectile
            // that steps past the target still counts as reaching it.
            distance = SegmentDistance(previousPos, projectileTrans.position, targetPos);

            if (resInfo.OnJudge.ExecuteJudge(resInfo, attr))
            {
                didAttack = true;
                StartCoroutine(resInfo.OnPerform.ExecutePerform(resInfo, attr));
                break;
            }

            didAttack = false;
        }

        if (!didAttack)
        {
            attr.OnActFinish();
            attr.OnActFinish = () => { };
            yield break;
        }
    }

    /// <summary>
    /// Projects the point onto the segment from-to, clamps t to 0..1, and returns the distance to
    /// that closest point. E.g. from (0,0), to (4,0) and point (2,3) give t 0.5 and a distance of
    /// 3.
    /// </summary>
    private static float SegmentDistance(Vector3 from, Vector3 to, Vector3 point)
    {
        var segment = to - from;
        var sqrLength = segment.sqrMagnitude;
        // A zero-length step falls back to the plain distance from the end point.
        if (sqrLength <= 0f)
            return (point - to).magnitude;
        var t = Mathf.Clamp01(Vector3.Dot(point - from, segment) / sqrLength);
        return (point - (from + segment * t)).magnitude;
    }
}
