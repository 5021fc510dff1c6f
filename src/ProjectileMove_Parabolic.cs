/*
 * Flies a projectile along a gravity arc until it falls to the fly lane's Y, judging each frame
 * and starting the perform on a hit. If no hit occurs, the finish callback fires once.
 */
using System.Collections;
using UnityEngine;

public class ProjectileMove_Parabolic : ProjectileMove
{
    public override IEnumerator ExecuteMove(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var projectile      = attr.Player.transform;
        var curProjectilePos = projectile.position;
        var laneGroundPos   = GameHost.BattleLaneHandler[eLane3Row.FlyLine].y;
        var gravity         = 9.8f;
        
        var spread          = attr.Spread;
        // Force is jittered uniformly within plus or minus the spread; e.g. force 10 with spread 2
        // gives anywhere from 8 to 12.
        var force           = attr.Force + (Random.value - 0.5f) * 2 * spread;

        var moveDir         = (Vector2)attr.FireDir;
        var moveForce       = new Vector3(moveDir.x, moveDir.y, 0) * force;

        while (curProjectilePos.y > laneGroundPos)
        {
            yield return null;

            // Gravity only reduces the vertical speed, by 9.8 units per second.
            moveForce.y -= gravity * Time.deltaTime;
            projectile.position += moveForce * Time.deltaTime;

            curProjectilePos = projectile.position;
            
            if (resInfo.OnJudge.ExecuteJudge(resInfo, attr))
            {
                StartCoroutine(resInfo.OnPerform.ExecutePerform(resInfo, attr));
                didAttack = true;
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
}
