using System.Collections;
using UnityEngine;

/// <summary>
/// Moves at constant speed until it hits or comes within LimitMagnitude of the target.
/// </summary>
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

        // This local hides the inherited field, so the base flag never changes here.
        var didAttack       = false;

        // If the projectile starts within the limit, it skips the loop and finishes straight away.
        while (distance > limitMagnitude)
        {
            yield return null;

            projectileTrans.position += moveForce * Time.deltaTime;
            // Distance is measured again after each move; a fast projectile can pass the target
            // and go on.
            distance = (projectileTrans.position - targetPos).magnitude;

            if (resInfo.OnJudge.ExecuteJudge(resInfo, attr))
            {
                didAttack = true;
                StartCoroutine(resInfo.OnPerform.ExecutePerform(resInfo, attr));
                break;
            }

            didAttack = false;
        }

        // Reached with no hit when it got close enough, so it calls finish.
        if (!didAttack)
        {
            attr.OnActFinish();
            attr.OnActFinish = () => { };
            yield break;
        }
    }
}
