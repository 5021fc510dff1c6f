/*
 * Fixed pair of a lane number and its spawn position, set only through the constructor.
 */
using UnityEngine;

public class LaneInfo
{
    public int LaneNumber { get; private set; }
    public Vector3 LanePos { get; private set; }

    public LaneInfo(int laneNumber, Vector3 lanePos)
    {
        LaneNumber = laneNumber;
        LanePos = lanePos;
    }
}
