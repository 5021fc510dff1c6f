/*
 * Judges a hit by checking for a wreck in an X range centered on the projectile. Before that
 * check, every call destroys each troop in the same range that is not in the ground role. Because
 * this runs on every call, a moving projectile clears flying troops along its path even on frames
 * that report no hit.
 */
using UnityEngine;

public class ProjectileJudge_TargetWreckWithFlyTroop : ProjectileJudge
{
    public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var rangeInfo = getRangeXInfo(attr);

        destroyTroopInRange(attr, rangeInfo);

        var isResult = isWreckInRange(rangeInfo);

        return isResult;
    }

    RangeXInfo getRangeXInfo(ProjectileAttr attr)
    {
        var projectilePos = attr.Player.transform.position;
        var rangeInfo = RangeCreator.GetRangeX(eRangePivot.Center, projectilePos.x, attr.AffectRange);

        return rangeInfo;
    }

    void destroyTroopInRange(ProjectileAttr attr, RangeXInfo rangeInfo)
    {
        var generator   = GameHost.BattleTroopGenerator;
        var foundTroops = generator.FindTroopsInRange(rangeInfo.StartX, rangeInfo.EndX);

        if (foundTroops != null)
        {
            for (int i = 0; i < foundTroops.Length; i++)
            {
                var foundTroop = foundTroops[i];

                // Ground-role troops are left alone; only the others are destroyed.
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
}
