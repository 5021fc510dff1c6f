/*
 * Checks for a wreck in an X range pivoted at its left on the projectile, with a margin. Before
 * that check, probs and troops in the same range are burst. These bursts run on every call, so
 * they happen on frames that report no hit as well as on the hit frame.
 */
using UnityEngine;

public class ProjectileJudge_TargetWreckWithGroundTroop : ProjectileJudge
{
    public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var rangeInfo = getRangeXInfo(attr);

        GameHost.BurstProbInRange(rangeInfo, false);
        GameHost.BurstTroopInRange(rangeInfo, true, false);

        var isResult = isWreckInRange(rangeInfo);

        return isResult;
    }

    RangeXInfo getRangeXInfo(ProjectileAttr attr)
    {
        var projectilePos = attr.Player.transform.position;
        var margin = new Margin(0, 2);
        var rangeInfo = RangeCreator.GetRangeX(eRangePivot.Left, projectilePos.x, attr.AffectRange, margin);

        return rangeInfo;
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
