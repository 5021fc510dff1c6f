// Stand-in for Stan's Assets iOS Native GameKit (global namespace): Game Center with no signed-in player. Init,
// LoadAchievements and ReportScore answer failure in the next frame; achievement submits are refused.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using UniRx;
using UnityEngine;

public enum GK_TimeSpan
{
    TODAY,
    WEEK,
    ALL_TIME
}

public enum GK_CollectionType
{
    GLOBAL,
    FRIENDS
}

/// <summary>
/// An achievement as Game Center lists it.
/// </summary>
public class GK_AchievementTemplate
{
    public string Id;
    public float Progress;
}

/// <summary>
/// A player's score on a leaderboard.
/// </summary>
public class GK_Score
{
}

/// <summary>
/// A leaderboard; no scores are loaded without a signed-in player.
/// </summary>
public class GK_Leaderboard
{
    public GK_Leaderboard(string id)
    {
        Id = id;
    }

    public string Id { get; private set; }

    /// <summary>
    /// Null: the player's score has not been loaded.
    /// </summary>
    public GK_Score GetCurrentPlayerScore(GK_TimeSpan timeSpan, GK_CollectionType collection)
    {
        return null;
    }
}

/// <summary>
/// Outcome of a leaderboard call.
/// </summary>
public class GK_LeaderboardResult : Result
{
    public GK_LeaderboardResult(GK_Leaderboard leaderboard, Error error) : base(error)
    {
        Leaderboard = leaderboard;
    }

    public GK_Leaderboard Leaderboard { get; private set; }
}

/// <summary>
/// Game Center, reached through its statics.
/// </summary>
public class GameCenterManager : MonoBehaviour
{
    /// <summary>GKErrorNotAuthenticated in Apple's GKErrorCode.</summary>
    private const int NotAuthenticated = 6;

    private static readonly List<GK_AchievementTemplate> achievements = new List<GK_AchievementTemplate>();

    public static event Action<Result> OnAuthFinished;
    public static event Action<Result> OnAchievementsLoaded;
    public static event Action<GK_LeaderboardResult> OnScoreSubmitted;

    /// <summary>
    /// Loaded achievements: none, as loading needs a signed-in player.
    /// </summary>
    public static List<GK_AchievementTemplate> Achievements
    {
        get { return achievements; }
    }

    public static bool IsPlayerAuthenticated { get; private set; }

    /// <summary>
    /// Sign-in fails: OnAuthFinished reports GKErrorNotAuthenticated in the next frame.
    /// </summary>
    public static void Init()
    {
        MainThreadDispatcher.Post(_ => OnAuthFinished?.Invoke(new Result(NotAuthenticatedError())), null);
    }

    public static void LoadAchievements()
    {
        MainThreadDispatcher.Post(_ => OnAchievementsLoaded?.Invoke(new Result(NotAuthenticatedError())), null);
    }

    public static float GetAchievementProgress(string id)
    {
        GK_AchievementTemplate achievement = achievements.Find(a => a.Id == id);
        return achievement == null ? 0f : achievement.Progress;
    }

    public static void SubmitAchievement(float percent, string achievementId, bool isCompleteNotification)
    {
        Debug.LogWarning("GameCenterManager: no authenticated player, achievement " + achievementId + " not submitted");
    }

    public static void ReportScore(long score, string leaderboardId, long context = 0)
    {
        GK_LeaderboardResult result = new GK_LeaderboardResult(new GK_Leaderboard(leaderboardId), NotAuthenticatedError());
        MainThreadDispatcher.Post(_ => OnScoreSubmitted?.Invoke(result), null);
    }

    private static Error NotAuthenticatedError()
    {
        return new Error(NotAuthenticated, "The local player is not authenticated");
    }
}
