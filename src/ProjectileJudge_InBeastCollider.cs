/*
 * Reports a hit when the projectile's position lies strictly inside the 2D collider bounds of any
 * beast found in an X range centered on the projectile.
 */
using UnityEngine;

public class ProjectileJudge_InBeastCollider : ProjectileJudge
{
    public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var projectileTrans = attr.Player.transform;
        var projectilePos = projectileTrans.position;

        var rangeInfo = RangeCreator.GetRangeX(eRangePivot.Center, projectilePos.x, attr.AffectRange);
        var foundBeasts = GameHost.BattleBeastGenerator.Finder.FindBeastsInRange(rangeInfo.StartX, rangeInfo.EndX);

        if (foundBeasts != null)
        {
            foreach (var foundBeast in foundBeasts)
            {
                var beastCollBound = foundBeast.Coll2D.bounds;

                // All four comparisons are strict, so a point exactly on a bound edge does not
                // count, and the first enclosing beast ends the search.
                if (beastCollBound.min.x < projectilePos.x)
                    if (projectilePos.x < beastCollBound.max.x)
                        if (beastCollBound.min.y < projectilePos.y)
                            if (projectilePos.y < beastCollBound.max.y)
                                return true;
            }
        }

        return false;
    }
}
