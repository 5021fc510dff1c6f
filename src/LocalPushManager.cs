/*
 * Holds the App and game data references and the kinds of local push notification.
 * RegisterNotification returns at once when the PushNotice setting is on. Otherwise it calls
 * CancelAllNotification, which returns when that setting is off.
 */
using System;
using UnityEngine;
using LitJson;

public class LocalPushManager : MonoBehaviour
{
    private App app;
    private GameData gameData;

    private enum PushType
    {
        Dispatch,
        Showdown,
        Overload,
        ShowDownOpened

    }

    private void Start()
    {
        app = App.Instance;

        gameData = GameHost.GameDB;
    }

    public void Teststes()
    {
        SetNotification("이거슨 테스트 알림", "알람 테스트를 합니다 어떻게 나오냐아??", 10);
    }

    public void RegisterNotification()
    {
        gameData = GameHost.GameDB;
        if (UserProperty.PushNotice)
            return;

        CancelAllNotification();
    }

    public void CancelAllNotification()
    {
        if (UserProperty.PushNotice == false)
            return;
    }

    /// <summary>
    /// Looks up both strings by ID in the current language and passes the delay as total seconds,
    /// so a two-minute TimeSpan becomes 120.
    /// </summary>
    private void SetNotification(int titleStringID, int contentsStringID, TimeSpan remainTime)
    {
        String title = App.Instance.Lang.Word(titleStringID);
        String content = App.Instance.Lang.Word(contentsStringID);
        SetNotification(title, content, remainTime.TotalSeconds);

    }
    private void SetNotification(string title, string content, double remainTimeTotalSec)
    {
    }
}
