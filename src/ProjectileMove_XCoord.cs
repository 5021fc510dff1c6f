/*
 * Moves a projectile at constant velocity until its X passes 8 units beyond the target X, judging
 * after each step and starting the perform on a hit. Without a hit, the finish callback fires
 * once.
 */
using System.Collections;
using UnityEngine;

public class ProjectileMove_XCoord : ProjectileMove
{
    public override IEnumerator ExecuteMove(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var projectileTrans = attr.Player.transform;

        var force   = attr.Force;
        var moveDir = (Vector2)attr.FireDir;
        var moveForce = new Vector3(moveDir.x, moveDir.y, 0) * force;

        var projectilePos = projectileTrans.position;
        var targetPos = attr.TargetPosition;

        while (projectileTrans.position.x < targetPos.x + 8f)
        {
            // The move and the judge come before the yield, so the first step happens on the
            // starting frame.
            projectileTrans.position += moveForce * Time.deltaTime;

            if (resInfo.OnJudge.ExecuteJudge(resInfo, attr))
            {
                didAttack = true;
                StartCoroutine(resInfo.OnPerform.ExecutePerform(resInfo, attr));
                break;
            }

            didAttack = false;

            yield return null;
        }

        if (!didAttack)
        {
            attr.OnActFinish();
            attr.OnActFinish = () => { };
            yield break;
        }
    }
}
