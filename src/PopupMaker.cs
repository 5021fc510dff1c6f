using System;

//! @brief 팝업창 메이커
//! @details UI 매니저 인스턴스 가져오기가 불편하고, 텍스트 입력시 반복이 많이 되기 때문에 사용하는 클래스
public class PopupMaker
{
    public static void ShowRetryConnectPopup(Action onRetry, Action onIgnore, bool ignoreCallBlocker = false)
    {
        //! @details 중복 호출로 인해 blocker가 켜지지 않고, 이 팝업이 duplicatedPopup 상태로 활성화되었을 수 있으니 강제로 끔
        var app = App.Instance;
        app.UI.DismissBlocker();

        UIWindowInfo popInfo = new UIWindowInfo();
        popInfo.Title = app.Lang.Word(99000991);
        popInfo.Content = app.Lang.Word(99000020);

        // iOS shows no exit button; other platforms add a left exit button with a margin.
        if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.IPhonePlayer)
        {
            popInfo.LBttnText = app.Lang.Word(99000000);
            popInfo.LBActive = true;
            popInfo.LBttnAction = () =>
            {
                // The reopened popup keeps the caller's ignoreCallBlocker.
                app.UI.ShowGameExitWindow(() => ShowRetryConnectPopup(onRetry, onIgnore, ignoreCallBlocker));
            };
            popInfo.UseMargin = true;
            popInfo.MarginPos = 1;
        }
        else
        {
            popInfo.LBActive = false;
        }

        popInfo.MBActive = true;
        popInfo.MBttnText = app.Lang.Word(99000980);
        popInfo.MBttnAction = () =>
        {
            app.UI.CallBlocker(true);
            onRetry();
        };

        popInfo.RBActive = true;
        popInfo.RBttnText = app.Lang.Word(99000981);
        popInfo.RBttnAction = () =>
        {
            // With ignoreCallBlocker set, ignoring runs onIgnore without raising the blocker.
            if (!ignoreCallBlocker)
                app.UI.CallBlocker(true);
            onIgnore();
        };

        // The back key opens the exit window on every platform, including iOS where the button is
        // hidden.
        popInfo.BackAction = () =>
        {
            app.UI.ShowGameExitWindow(() => ShowRetryConnectPopup(onRetry, onIgnore, ignoreCallBlocker));
        };

        popInfo.WidthSize = 155;
        popInfo.HeightSize = 100;

        app.RequestWaitBackkey = 0;
        app.UI.ShowPopupWindow(popInfo);
    }
}
