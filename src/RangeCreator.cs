/*
 * Turns a target X, a width and a pivot into a horizontal span, widened by an optional margin. A
 * null margin becomes zeros, and the pivot picks one of three helpers.
 */
using UnityEngine;

public class RangeCreator
{
    public static RangeXInfo GetRangeX(eRangePivot pivot, float targetPosX, float range, Margin margin = null)
    {
        if (margin == null)
            margin = new Margin();

        switch (pivot)
        {
            case eRangePivot.Left: return getRangeXByLeftPivot(targetPosX, range, margin);
            case eRangePivot.Center: return getRangeXByCenterPivot(targetPosX, range, margin);
            case eRangePivot.Right: return getRangeXByRightPivot(targetPosX, range, margin);
        }

        // Reached only for values outside the three named pivots; they are treated as Center.
        return getRangeXByCenterPivot(targetPosX, range, margin);
    }

    /// <summary>
    /// Example for target 10, range 4, margins 1 and 1: Left gives 5..11, Center 7..13, Right
    /// 9..15.
    /// </summary>
    private static RangeXInfo getRangeXByLeftPivot(float targetPosX, float range, Margin margin)
    {
        RangeXInfo returnRangeInfo = new RangeXInfo();
        returnRangeInfo.StartX = targetPosX - range - margin.left;
        returnRangeInfo.EndX = targetPosX + margin.right;

        return returnRangeInfo;
    }

    private static RangeXInfo getRangeXByCenterPivot(float targetPosX, float range, Margin margin)
    {
        RangeXInfo returnRangeInfo = new RangeXInfo();
        float half = range * 0.5f;
        returnRangeInfo.StartX = targetPosX - half - margin.left;
        returnRangeInfo.EndX = targetPosX + half + margin.right;

        return returnRangeInfo;
    }

    private static RangeXInfo getRangeXByRightPivot(float targetPosX, float range, Margin margin)
    {
        RangeXInfo returnRangeInfo = new RangeXInfo();
        returnRangeInfo.StartX = targetPosX - margin.left;
        returnRangeInfo.EndX = targetPosX + range + margin.right;

        return returnRangeInfo;
    }
}
