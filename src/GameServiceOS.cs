/*
 * Base contract that each platform game service implements and GameServiceFactory picks from.
 */
using System;
using SA.Common.Pattern;
using SA.Foundation.Concurrency;

public abstract class GameServiceOS
{
    /// <summary>
    /// Name, under the save path, of the marker for refused logins: Android checks only that it
    /// exists, while iOS stores a cancel count in it.
    /// </summary>
    protected readonly string DENIED_GAMESERVICE_LOGIN_FILENAME = "DeniedGameServiceLogin";

    /// <summary>
    /// Set by Connect and invoked by the platform's result handler, which then replaces it with a
    /// no-op.
    /// </summary>
    protected Action<bool> onConnectFinish;

    public virtual void Initialize()
    {
    }

    public abstract bool CheckHasDeniedLogin(bool isTitlePageAccess);

    public abstract void Connect(Action<bool> onConnectFinish, bool isTitlePageAccess);

    public abstract void Disconnect();

    protected abstract void connectCancel();

    public abstract bool IsConnect();

    public abstract void UnlockAchievement(string achievementId);

    public abstract void SubmitScore(long score);
}
