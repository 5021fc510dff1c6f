/*
 * Judges a hit when a wreck lies in an X range centered on the projectile, or when the projectile
 * has dropped below the ground lane's Y. Every call first destroys the non-ground troops in that
 * range, so this sweep also happens on frames that return false. The wreck test runs before the
 * ground test, and either one alone is enough for a hit.
 */
using UnityEngine;

public class ProjectileJudge_WreckOrGround : ProjectileJudge
{
    public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var rangeInfo = getRangeXInfo(attr);

        destroyFlyTroopInRange(attr, rangeInfo);

        if (isWreckInRange(rangeInfo))
            return true;

        if (isGround(attr, rangeInfo))
            return true;

        return false;
    }

    RangeXInfo getRangeXInfo(ProjectileAttr attr)
    {
        var projectilePos = attr.Player.transform.position;
        var rangeInfo = RangeCreator.GetRangeX(eRangePivot.Center, projectilePos.x, attr.AffectRange);

        return rangeInfo;
    }

    void destroyFlyTroopInRange(ProjectileAttr attr, RangeXInfo rangeInfo)
    {
        var generator   = GameHost.BattleTroopGenerator;
        var foundTroops = generator.FindTroopsInRange(rangeInfo.StartX, rangeInfo.EndX);

        if (foundTroops != null)
        {
            for (int i = 0; i < foundTroops.Length; i++)
            {
                var foundTroop = foundTroops[i];

                // Only troops outside the ground role are destroyed here.
                if (!foundTroop.IsGroundRole)
                {
                    GameHost.DestroyTroop(foundTroop);
                }
            }
        }
    }

    bool isWreckInRange(RangeXInfo rangeInfo)
    {
        if (GameHost.BattleWreckGenerator.IsWreckInRange(rangeInfo.StartX, rangeInfo.EndX))
        {
            return true;
        }

        return false;
    }

    bool isGround(ProjectileAttr attr, RangeXInfo rangeInfo)
    {
        var projectilePosY      = attr.Player.transform.position.y;
        var laneGroundPos       = GameHost.BattleLaneHandler[eLane3Row.GroundLine];
        var laneGroundPosY      = laneGroundPos.y;
        // The comparison is strict, so a projectile exactly at the ground Y does not count as
        // grounded yet.
        if (projectilePosY < laneGroundPosY)
            return true;

        return false;
    }
}
