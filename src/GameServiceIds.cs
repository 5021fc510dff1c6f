/// <summary>
/// Holds the achievement ids that GameServiceAchievement maps to cleared-stage milestones, and the
/// leaderboard id GameServiceiOS reports scores to. Each field is static readonly, set once when
/// the class is first used.
/// </summary>
public class GameServiceIds 
{
    public static readonly string Achievement_ClearStage_10 = "ACHIEVEMENT_ID_CLEAR_STAGE_10";
    public static readonly string Achievement_ClearStage_50 = "ACHIEVEMENT_ID_CLEAR_STAGE_50";
    public static readonly string Achievement_ClearStage_100 = "ACHIEVEMENT_ID_CLEAR_STAGE_100";
    public static readonly string Achievement_ClearStage_200 = "ACHIEVEMENT_ID_CLEAR_STAGE_200";
    public static readonly string Achievement_ClearStage_300 = "ACHIEVEMENT_ID_CLEAR_STAGE_300";
    public static readonly string Achievement_ClearStage_400 = "ACHIEVEMENT_ID_CLEAR_STAGE_400";
    public static readonly string Achievement_ClearStage_500 = "ACHIEVEMENT_ID_CLEAR_STAGE_500";
    public static readonly string Achievement_ClearStage_600 = "ACHIEVEMENT_ID_CLEAR_STAGE_600";
    public static readonly string Achievement_ClearStage_800 = "ACHIEVEMENT_ID_CLEAR_STAGE_800";
    public static readonly string Achievement_ClearStage_1000 = "ACHIEVEMENT_ID_CLEAR_STAGE_1000";
    public static readonly string Achievement_ClearStage_1200 = "ACHIEVEMENT_ID_CLEAR_STAGE_1200";
    public static readonly string Achievement_ClearStage_1500 = "ACHIEVEMENT_ID_CLEAR_STAGE_1500";
    public static readonly string Achievement_ClearStage_2000 = "ACHIEVEMENT_ID_CLEAR_STAGE_2000";
    /// <summary>
    /// Used by the iPhone score report; the Android implementation passes its own leaderboard
    /// string to SubmitScore.
    /// </summary>
    public static readonly string Leaderboard_ExpLeader = "LEADERBOARD_ID_EXP_LEADER";
}
