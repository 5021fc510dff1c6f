/*
 * Steers a projectile toward the target until it descends to the target's Y, judging each frame
 * and starting the perform on the first hit. Each frame the current direction is blended toward
 * the target with a lerp factor that grows over time. The turn is therefore gentle at first and
 * tightens as the flight goes on.
 */
using System.Collections;
using UnityEngine;

public class ProjectileMove_Homing : ProjectileMove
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
            // The factor grows by the elapsed seconds. E.g. after 0.5 s at 60 fps, each frame
            // lerps by about 0.5/60.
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

        // Without a hit, the finish callback runs once and is then replaced with a no-op so it
        // cannot fire again.
        if (!didAttack)
        {
            attr.OnActFinish();
            attr.OnActFinish = () => { };
            yield break;
        }
    }
}
