/*
 * Moves a projectile with the same homing steering as the plain homing move, judging each frame
 * and starting the perform on the first hit.
 */
using System.Collections;
using UnityEngine;

public class ProjectileMove_HomingAndGroundHit : ProjectileMove
{
    public override IEnumerator ExecuteMove(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var projectile = attr.Player.transform;

        var homingTargetPos = attr.TargetPosition;
        var force       = attr.Force;
        var beforePos   = projectile.position;
        var moveDir     = (Vector2)attr.FireDir;

        float rotTraceSpeed = 0;
        while (projectile.position.y > homingTargetPos.y)
        {
            yield return null;

            var candidDir   = homingTargetPos - projectile.position;
            moveDir         = Vector3.Lerp(moveDir, candidDir, Time.deltaTime * rotTraceSpeed);

            var newPos      = (Vector2)projectile.position;
            newPos          += moveDir.normalized * force * Time.deltaTime;
            projectile.position = newPos;
            rotTraceSpeed   += Time.deltaTime;

            var rotDir  = projectile.position - beforePos;
            rotDir.z    = 0;
            projectile.rotation = Quaternion.LookRotation(rotDir);
            beforePos   = projectile.position;

            if (resInfo.OnJudge.ExecuteJudge(resInfo, attr))
            {
                StartCoroutine(resInfo.OnPerform.ExecutePerform(resInfo, attr));
                didAttack = true;
                break;
            }

            didAttack = false;
        }

        // This runs after the loop whether or not a hit occurred, so the perform's extra step
        // always starts. The base version of that step does nothing, and this move never calls the
        // finish callback itself.
        StartCoroutine(resInfo.OnPerform.ExtraExecutePerform(resInfo, attr));
        yield break;
    }
}
