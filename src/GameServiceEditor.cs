/*
 * No-op GameServiceOS for platforms other than iPhone and Android. It reports itself connected but
 * also reports login as refused, so GameService.Connect calls back false at once and never reaches
 * Connect here; unlocks and scores are dropped.
 */
using System;
using Allanex.Logic;
using SA.Common.Pattern;
using Hashtable = System.Collections.Hashtable;
using UnityEngine;

public class GameServiceEditor : GameServiceOS
{
    public override void Initialize()
    {
        return;
    }

    public override bool IsConnect()
    {
        return true;
    }

    public override bool CheckHasDeniedLogin(bool isTitlePageAccess)
    {
        return true;
    }

    public override void Connect(Action<bool> onConnectFinish, bool isTitlePageAccess)
    {
    }

    public override void Disconnect()
    {
		return;
    }

    protected override void connectCancel()
    {
		return;
    }

    public override void UnlockAchievement(string achievementId)
    {
		return;
    }

    public override void SubmitScore(long score)
    {
		return;
    }
}
