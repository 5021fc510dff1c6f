/// <summary>
/// Horizontal span from StartX to EndX, filled in by RangeCreator.
/// </summary>
public struct RangeXInfo
{
    public float StartX, EndX; 
}
