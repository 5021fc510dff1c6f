/// <summary>
/// Lane numbers for BattleLaneHandler's indexer. The five lanes run bottom (0) to top (4) and pair
/// up into three rows (0-1, 2-3, 4), as Troop's sorting orders show; these name the row a test is
/// made at.
/// </summary>
public static class eLane3Row
{
    /// <summary>
    /// Bottom row: a projectile below it has reached the ground.
    /// </summary>
    public const int GroundLine = 0;

    /// <summary>
    /// Top row: a falling parabolic projectile stops there.
    /// </summary>
    public const int FlyLine = 4;
}
