/*
 * Game Center version of GameServiceOS. Connect stores the caller's callback and calls
 * GameCenterManager.Init; the OnAuthFinished handler subscribed in Initialize reports the result.
 * On success it loads achievements; on a user cancel it raises a count kept in the denied-login
 * file. Title-page logins are refused once that count passes 2, and a successful login started
 * elsewhere deletes the file.
 */
using System;
using System.Linq;
using System.IO;
using UnityEngine;

public class GameServiceiOS : GameServiceOS
{
    bool isDeleteDeniedFile;
    /// <summary>
    /// Game Center error code treated as the player cancelling the login.
    /// </summary>
    readonly int ERROR_CODE_USER_LOGIN_CANCEL = 2;

	public GameServiceiOS()
	{
	}

    public override void Initialize()
    {
        GameCenterManager.OnAuthFinished += onAuthFinished;
    }

    public override bool IsConnect()
    {
        return GameCenterManager.IsPlayerAuthenticated;
    }

    public override bool CheckHasDeniedLogin(bool isTitlePageAccess)
    {
        if (isTitlePageAccess == false)
            return false;

        if (File.Exists(PhoneInfo.GetSavePath(DENIED_GAMESERVICE_LOGIN_FILENAME)))
        {
            int triedCount = int.Parse(File.ReadAllText(PhoneInfo.GetSavePath(DENIED_GAMESERVICE_LOGIN_FILENAME)));

            // Example: cancels write 1, then 2, then 3, and only at 3 is a title-page login
            // refused. The file must hold an integer, or int.Parse throws FormatException.
            if (triedCount > 2)
            {
                return true;
            }
        }
		
        return false;
    }

    public override void Connect(Action<bool> onConnectFinish, bool isTitlePageAccess)
    {
        this.onConnectFinish = onConnectFinish;
        // Only logins started outside the title page may delete the count file on success.
        this.isDeleteDeniedFile = !isTitlePageAccess;

        GameCenterManager.Init ();
    }

    void onAuthFinished(SA.Common.Models.Result result)
    {
        if (result.IsSucceeded)
        {
            this.onConnectFinish(true);
            loadAchievements ();

            attemptDeleteDeniedFile ();
        }
        else
        {
            printErrorLog(result);

            if (IsUserLoginCancel(result.Error.Code))
            {
                connectCancel();
            }

            this.onConnectFinish(false);
        }

        // Reset so a further authentication result does not call the previous caller a second
        // time.
        onConnectFinish = (isSuccess) => { };
    }

    void attemptDeleteDeniedFile()
    {
        if(isDeleteDeniedFile)
        {
            string filePath = PhoneInfo.GetSavePath (DENIED_GAMESERVICE_LOGIN_FILENAME);

            if (File.Exists (filePath))
            {
                File.Delete (filePath);
            }

            isDeleteDeniedFile = false;
        }
    }

    void loadAchievements()
    {
        GameCenterManager.OnAchievementsLoaded += onAchievementsLoaded;
        GameCenterManager.LoadAchievements ();
    }

    void printErrorLog(SA.Common.Models.Result result)
    {
    }

    bool IsUserLoginCancel(int errorCode)
    {
        return errorCode == ERROR_CODE_USER_LOGIN_CANCEL;
    }

    protected override void connectCancel()
    {
        // Reads, increments and rewrites the cancel count; the first cancel creates the file with
        // 1.
        if (File.Exists(PhoneInfo.GetSavePath(DENIED_GAMESERVICE_LOGIN_FILENAME)))
        {
            int triedCount = int.Parse(File.ReadAllText(PhoneInfo.GetSavePath(DENIED_GAMESERVICE_LOGIN_FILENAME)));
            triedCount++;

            File.WriteAllText(PhoneInfo.GetSavePath(DENIED_GAMESERVICE_LOGIN_FILENAME), triedCount.ToString());
        }
        else
        {
            File.WriteAllText(PhoneInfo.GetSavePath(DENIED_GAMESERVICE_LOGIN_FILENAME), "1");
        }
    }

    void onAchievementsLoaded(SA.Common.Models.Result result)
    {
        if(result.IsSucceeded)
        {
            var achievements = GameCenterManager.Achievements;

            foreach (var achieve in achievements)
            {
            }
        }
        else
        {
        }
    }

    public override void UnlockAchievement(string achievementId)
    {
        var achievementList = GameCenterManager.Achievements;
        // Needs the list loaded by loadAchievements; ids not in it are skipped.
        GK_AchievementTemplate achievementTemplate = achievementList.FirstOrDefault(template => template.Id == achievementId);

        if (achievementTemplate != null)
        {
            float progress = GameCenterManager.GetAchievementProgress (achievementId);

            // Progress at or below float.Epsilon counts as not yet earned, so only then is full
            // progress of 100 submitted; partly earned achievements are left alone.
            if (progress <= float.Epsilon)
            {
                GameCenterManager.SubmitAchievement (100f, achievementId, true);
            }
        }
    }

    public override void SubmitScore(long score)
    {
        // The handler unsubscribes itself on the first result; the score goes to the leaderboard
        // id from GameServiceIds.
        GameCenterManager.OnScoreSubmitted += onScoreSubmitted;
        GameCenterManager.ReportScore (score, GameServiceIds.Leaderboard_ExpLeader, 0);
    }

    void onScoreSubmitted(GK_LeaderboardResult result)
    {
        GameCenterManager.OnScoreSubmitted -= onScoreSubmitted;

        if (result.IsSucceeded)
        {
            GK_Score score = result.Leaderboard.GetCurrentPlayerScore (GK_TimeSpan.ALL_TIME, GK_CollectionType.FRIENDS);
        }
        else
        {
        }
    }

    public override void Disconnect()
    {
    }
}
