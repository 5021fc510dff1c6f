/*
 * Google Play Games version of GameServiceOS. Connect stores the caller's callback and starts a
 * connection, and the static ActionConnectionResultReceived handler subscribed in Initialize
 * reports the result. On success it also loads achievements; on a user cancel it writes a marker
 * file that later makes title-page logins refuse themselves. A successful connect started outside
 * the title page deletes that file. Achievement unlocks and score submissions go to the
 * GooglePlayManager singleton.
 */
using System;
using System.Linq;
using System.IO;
using UnityEngine;

public class GameServiceAndroid : GameServiceOS
{
    GooglePlayConnection gpgsConnection;
    GooglePlayManager gpgsAchieveLeaderboardMgr;
    bool isDeleteDeniedFile;

    public override void Initialize()
    {
        gpgsConnection = SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance;
        gpgsAchieveLeaderboardMgr = SA.Common.Pattern.Singleton<GooglePlayManager>.Instance;

        GooglePlayConnection.ActionConnectionResultReceived += onConnectionResultReceived;
    }

    public override bool IsConnect()
    {
        return GPConnectionState.STATE_CONNECTED == GooglePlayConnection.State;
    }

    public override bool CheckHasDeniedLogin(bool isTitlePageAccess)
    {
        // Only title-page logins can be refused; on Android the marker's existence alone decides,
        // so a single cancel is enough.
        if (!isTitlePageAccess)
            return false;

        if (File.Exists(PhoneInfo.GetSavePath(DENIED_GAMESERVICE_LOGIN_FILENAME)))
        {
            return true;
        }

        return false;
    }

    public override void Connect(Action<bool> onConnectFinish, bool isTitlePageAccess)
    {
        this.onConnectFinish = onConnectFinish;
        // Remembered for the result handler: only a login started outside the title page may clear
        // the marker file on success.
        this.isDeleteDeniedFile = !isTitlePageAccess;

        gpgsConnection.Connect ();
    }

    public override void Disconnect()
    {
        gpgsConnection.Disconnect ();
    }

    void onConnectionResultReceived(GooglePlayConnectionResult result)
    {
        if(result.IsSuccess)
        {
            this.onConnectFinish (true);
            loadAchievements ();

            attemptDeleteDeniedFile ();
        }
        else
        {
            printErrorLog (result);

            if (IsUserLoginCancel (result.code))
            {
                connectCancel ();
            }

            this.onConnectFinish (false);
        }

        // Reset to a no-op, so a further connection result does not call the previous caller a
        // second time.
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
        GooglePlayManager.ActionAchievementsLoaded += onAchievementsLoaded;
        gpgsAchieveLeaderboardMgr.LoadAchievements ();
    }

    void printErrorLog(GooglePlayConnectionResult result)
    {
    }

    bool IsUserLoginCancel(GP_ConnectionResultCode errorCode)
    {
        return errorCode == GP_ConnectionResultCode.CANCELED;
    }

    protected override void connectCancel()
    {
        // Only the file's existence is checked later; its text is never read back on Android.
        File.WriteAllText (PhoneInfo.GetSavePath (DENIED_GAMESERVICE_LOGIN_FILENAME), "러구인꺼뿌씌쌩셩햐는퐈일");
    }

    void onAchievementsLoaded(GooglePlayResult result)
    {
        if(result.IsSucceeded)
        {
        }
        else
        {
        }
    }

    public override void UnlockAchievement(string achievementId)
    {
        // Depends on Achievements filled by loadAchievements: an id not in that list does nothing,
        // and an achievement already unlocked is not sent again.
        GPAchievement gpAchievement = gpgsAchieveLeaderboardMgr.Achievements.FirstOrDefault(achiev => achiev.Id == achievementId);

        if (gpAchievement == null)
            return;

        if (gpAchievement.State != GPAchievementState.STATE_UNLOCKED)
        {
            gpgsAchieveLeaderboardMgr.UnlockAchievementById (achievementId);
        }
    }

    public override void SubmitScore(long score)
    {
        // The handler removes itself when it runs, pairing one subscription with one submission
        // result.
        GooglePlayManager.ActionScoreSubmited += onScoreSubmited;
        gpgsAchieveLeaderboardMgr.SubmitScore("leaderboard_exp_leader", score, string.Empty);
    }

    void onScoreSubmited(GP_LeaderboardResult result)
    {
        GooglePlayManager.ActionScoreSubmited -= onScoreSubmited;

        if (result.IsSucceeded)
        {
            string leaderboardId = result.Leaderboard.Id;
            string log = result.Message;
        }
        else
        {
        }
    }
}
