// Stand-in for Stan's Assets Android Native Play Games services (global namespace): sign-in never succeeds.
// Connect answers ActionConnectionResultReceived with a failure in the next frame; achievement and score calls
// answer failure or are refused.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using UniRx;
using UnityEngine;

public enum GPConnectionState
{
    STATE_DISCONNECTED,
    STATE_CONNECTING,
    STATE_CONNECTED
}

/// <summary>
/// Codes of Google Play services' ConnectionResult.
/// </summary>
public enum GP_ConnectionResultCode
{
    SUCCESS = 0,
    SERVICE_MISSING = 1,
    CANCELED = 13
}

public enum GPAchievementState
{
    STATE_UNLOCKED,
    STATE_REVEALED,
    STATE_HIDDEN
}

/// <summary>
/// Outcome of a sign-in attempt.
/// </summary>
public class GooglePlayConnectionResult
{
    public GP_ConnectionResultCode code;

    public GooglePlayConnectionResult(GP_ConnectionResultCode code)
    {
        this.code = code;
    }

    public bool IsSuccess
    {
        get { return code == GP_ConnectionResultCode.SUCCESS; }
    }
}

/// <summary>
/// Outcome of a Play Games call.
/// </summary>
public class GooglePlayResult
{
    public GooglePlayResult(bool isSucceeded, string message)
    {
        IsSucceeded = isSucceeded;
        Message = message;
    }

    public bool IsSucceeded { get; private set; }

    public string Message { get; private set; }
}

public class GPLeaderBoard
{
    public GPLeaderBoard(string id)
    {
        Id = id;
    }

    public string Id { get; private set; }
}

/// <summary>
/// Outcome of a leaderboard call.
/// </summary>
public class GP_LeaderboardResult : GooglePlayResult
{
    public GP_LeaderboardResult(GPLeaderBoard leaderboard, bool isSucceeded, string message) : base(isSucceeded, message)
    {
        Leaderboard = leaderboard;
    }

    public GPLeaderBoard Leaderboard { get; private set; }
}

public class GPAchievement
{
    public GPAchievement(string id, GPAchievementState state)
    {
        Id = id;
        State = state;
    }

    public string Id { get; private set; }

    public GPAchievementState State { get; private set; }
}

/// <summary>
/// The Play Games sign-in.
/// </summary>
public class GooglePlayConnection : Singleton<GooglePlayConnection>
{
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    public static GPConnectionState State { get; private set; }

    /// <summary>
    /// Play services are missing here: the state goes back to disconnected and the result reports
    /// SERVICE_MISSING in the next frame.
    /// </summary>
    public void Connect()
    {
        State = GPConnectionState.STATE_CONNECTING;
        MainThreadDispatcher.Post(_ =>
        {
            State = GPConnectionState.STATE_DISCONNECTED;
            ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult(GP_ConnectionResultCode.SERVICE_MISSING));
        }, null);
    }

    public void Disconnect()
    {
        State = GPConnectionState.STATE_DISCONNECTED;
    }
}

/// <summary>
/// Achievements and leaderboards; all need a signed-in player.
/// </summary>
public class GooglePlayManager : Singleton<GooglePlayManager>
{
    private const string NotSignedIn = "Not signed in to Google Play Games";

    private readonly List<GPAchievement> achievements = new List<GPAchievement>();

    public static event Action<GooglePlayResult> ActionAchievementsLoaded;
    public static event Action<GP_LeaderboardResult> ActionScoreSubmited;

    /// <summary>
    /// Loaded achievements: none.
    /// </summary>
    public List<GPAchievement> Achievements
    {
        get { return achievements; }
    }

    public void LoadAchievements()
    {
        MainThreadDispatcher.Post(_ => ActionAchievementsLoaded?.Invoke(new GooglePlayResult(false, NotSignedIn)), null);
    }

    public void SubmitScore(string leaderboardName, long score, string tag = "")
    {
        GP_LeaderboardResult result = new GP_LeaderboardResult(new GPLeaderBoard(leaderboardName), false, NotSignedIn);
        MainThreadDispatcher.Post(_ => ActionScoreSubmited?.Invoke(result), null);
    }

    public void UnlockAchievementById(string achievementId)
    {
        Debug.LogWarning("GooglePlayManager: " + NotSignedIn + ", achievement " + achievementId + " not unlocked");
    }
}
