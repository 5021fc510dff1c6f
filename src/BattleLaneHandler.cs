/*
 * Builds five lane slots stacked vertically above the lobby top and tracks whether each one is
 * occupied. Callers request a free lane, then mark a lane used or free by its number. A stage
 * change frees every lane without moving it. Initialize must run before RequestEmptyLane,
 * UpdateUsedLaneInfo or the stage-change call, because those read the dictionary directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleLaneHandler
{
    /// <summary>
    /// Maps each lane to its occupied flag. LaneInfo does not override equality, so keys match by
    /// reference and every lookup by number scans Keys.
    /// </summary>
    private Dictionary<LaneInfo, bool> activeLaneInfos;

    public readonly int TOTAL_LANE_NUM = 5;

    /// <summary>
    /// Returns the spawn position of the lane with the given number, or Vector3.zero before
    /// Initialize has run.
    /// </summary>
    public Vector3 this[int laneNum]
    {
        get
        {
            if (activeLaneInfos == null)
            {
                return Vector3.zero;
            }

            var laneInfo = activeLaneInfos.Keys.FirstOrDefault(key => key.LaneNumber == laneNum);
            return laneInfo.LanePos;
        }
    }

    public void Initialize()
    {
        if (activeLaneInfos != null)
        {
            activeLaneInfos.Clear();
        }

        // Replaced on each Initialize, so LaneInfo objects handed out earlier are no longer keys
        // afterwards.
        activeLaneInfos = new Dictionary<LaneInfo, bool>(TOTAL_LANE_NUM);

        var lobbyTopY = GameHost.Bind.Lobby.LobbyTop.position.y;

        // The lane band starts 1.2 above the lobby top and spans 2.34 units; with lobbyTopY 0 it
        // runs from 1.2 to 3.54.
        var laneStartY = lobbyTopY + 1.2f;
        var laneEndY = laneStartY + 2.34f;

        generateLaneInfos(laneStartY, laneEndY);
    }

    public void ListenToStageChangeEvent()
    {
        clearDispotionInfos();
    }

    public LaneInfo RequestEmptyLane()
    {
        int responseLaneNumber = -1;
        if (UserProperty.BeastSlots.Count == 1)
        {
            // With a single beast slot, only lanes 2 and 3 can be chosen, because integer
            // Random.Range excludes its max. Occupancy is not checked on this path.
            responseLaneNumber = Random.Range(2, 4);
        }
        else
        {
            // Otherwise a lane is picked uniformly from those whose flag is false.
            var sameColorLaneInfos = activeLaneInfos.Where(kvLaneInfo => kvLaneInfo.Value == false).ToArray();
            var responseIndex = Random.Range(0, sameColorLaneInfos.Length);
            responseLaneNumber = sameColorLaneInfos[responseIndex].Key.LaneNumber;
        }

        // Null if no lane carries that number.
        var response = activeLaneInfos.Keys.FirstOrDefault(info => info.LaneNumber == responseLaneNumber);

        return response;
    }

    public void UpdateUsedLaneInfo(int laneNumber, bool isUsed)
    {
        var laneInfo = activeLaneInfos.Keys.FirstOrDefault(info => info.LaneNumber == laneNumber);
        // Lane numbers that match no lane are ignored.
        if (laneInfo != null)
        {
            if (activeLaneInfos.ContainsKey(laneInfo))
            {
                activeLaneInfos[laneInfo] = isUsed;
            }
            else
            {
                
            }
        }
        else
        {
            
        }
    }

    void generateLaneInfos(float laneStartY, float laneEndY)
    {
        // 실제적인 펫 스폰이 일어나는 곳은 왼쪽 바운더리에서 -7.3 만큼 이동한 좌상단부터이다. (screenPos(0, 1) 기준)
        var laneOffsetX = 7.3f + 1 - 1;
        var posX = GameHost.GameScreen.BattleOffsetLeftBottom.x;
        // All lanes share one x, 7.3 to the left of the battle area's left-bottom corner.
        posX -= laneOffsetX;

        // Spacing is band height over five, e.g. 2.34 / 5 = 0.468. Lanes sit at start, +0.468, up
        // to +1.872, so the top lane stays below laneEndY.
        var laneInterval = (laneEndY - laneStartY) / TOTAL_LANE_NUM;
        for (int i = 0; i < TOTAL_LANE_NUM; i++)
        {
            var laneInfoPii = new Vector3(posX, laneStartY, 0f);
            var laneInfo = new LaneInfo(i, laneInfoPii);
            if (activeLaneInfos.ContainsKey(laneInfo))
            {
                continue;
            }

            activeLaneInfos.Add(laneInfo, false);
            laneStartY += laneInterval;
        }
    }

    void clearDispotionInfos()
    {
        // 할당된 레인을 강제로 모두 비워준다.
        var occupationInfos = activeLaneInfos.Keys.ToList();
        // Keys are copied to a list first, because assigning values while enumerating the
        // dictionary itself can invalidate the enumerator.
        foreach (var info in occupationInfos)
        {
            activeLaneInfos[info] = false;
        }
    }
}
