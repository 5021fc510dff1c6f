/*
 * Places the current stage map and then restarts every parallax layer from that placement.
 */
using UnityEngine;

public class MapMultiScrollHandler
{
    bool isMultiScrollEnabled = true;

    public void Initialize()
    {
    }

    public void PrepareMapMultiScroll()
    {
        ListenToStageChangeEvent();
    }

    public void ListenToStageChangeEvent()
    {
        var bmg = GameHost.BattleMapGenerator;
        var mapMultiScrolls = bmg.MapMultiScrolls;

        var offsetLB = GameHost.GameScreen.BattleOffsetLeftBottom;
        // The map is shifted 7 units left of the battle's left-bottom offset.
        offsetLB += new Vector2(-7, 0);
        bmg.SetCurrentStageMapPos(offsetLB);

        for (int i = 0; i < mapMultiScrolls.Length; i++)
        {
            var scroll = mapMultiScrolls[i];
            // Must come after SetCurrentStageMapPos, so each layer saves its new position as its
            // basis.
            scroll.OnStageStart();
        }

    }
}
