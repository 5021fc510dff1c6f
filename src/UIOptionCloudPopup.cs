/*
 * Builds UIWindowInfo descriptions for the cloud save popups and hands them to
 * App.UI.ShowPopupWindow, either directly or from a button callback. Upload runs as two chained
 * steps and download as three. In each step the right button dismisses the current blocker and
 * shows the next step, while the left button and back only dismiss the blocker. The no-match popup
 * stands apart: it raises the blocker with true and offers only a quit button, on Android. All
 * text comes from App.Lang by numeric string ID.
 */
using UnityEngine;

public class UIOptionCloudPopup
{
  App App;

  public UIOptionCloudPopup()
  {
    this.App = App.Instance;
  }

  /// <summary>
  /// Shows the no-match popup unconditionally and returns false; no comparison is made here, so
  /// every caller gets false.
  /// </summary>
  public bool CheckSameGameID()
  {
    this.App.UI.ShowPopupWindow(this.GetPopupNoMatchID());
    return false;
  }

  public UIWindowInfo GetPopupNoMatchID()
  {
    // Unlike the other popups this raises the blocker with true, and no button here calls
    // DismissBlocker; on Android the only exit offered is quitting.
    this.App.UI.CallBlocker(true);
    UIWindowInfo uiWindowInfo = new UIWindowInfo();
    uiWindowInfo.Title = this.App.Lang.Word(90090040);
    uiWindowInfo.Content = this.App.Lang.Word(90090041);
    uiWindowInfo.UseMargin = false;
    uiWindowInfo.MBActive = false;
    uiWindowInfo.RBActive = false;
    // Only Android gets a left button, bound to Application.Quit; other platforms show this popup
    // with all three buttons inactive.
    if (Application.platform == RuntimePlatform.Android)
    {
      uiWindowInfo.LBActive = true;
      uiWindowInfo.LBttnText = this.App.Lang.Word(90000003);
      uiWindowInfo.LBttnAction = () => Application.Quit();
    }
    else
    {
      uiWindowInfo.LBActive = false;
    }
    uiWindowInfo.WidthSize = 155;
    uiWindowInfo.HeightSize = 120;
    // Back mirrors the left button, so on Android pressing back also quits.
    uiWindowInfo.BackAction = () => uiWindowInfo.LBttnAction();
    return uiWindowInfo;
  }

  public UIWindowInfo GetPopupFirstCloudUpload()
  {
    // Each cloud step raises the blocker with false before building its window, and its buttons
    // call DismissBlocker to clear it.
    this.App.UI.CallBlocker(false);
    UIWindowInfo uiWindowInfo = new UIWindowInfo();
    uiWindowInfo.Title = this.App.Lang.Word(90090000);
    uiWindowInfo.Content = this.App.Lang.Word(90090001);
    uiWindowInfo.UseMargin = false;
    uiWindowInfo.MBActive = false;
    uiWindowInfo.LBActive = true;
    uiWindowInfo.LBttnText = this.App.Lang.Word(90002);
    // The left button cancels: it only dismisses the blocker, which ends the sequence.
    uiWindowInfo.LBttnAction = () => this.App.UI.DismissBlocker();
    uiWindowInfo.RBActive = true;
    uiWindowInfo.RBttnText = this.App.Lang.Word(90090002);
    // The right button continues the chain by dismissing this step's blocker and then showing the
    // second upload step, whose builder raises a fresh blocker.
    uiWindowInfo.RBttnAction = () =>
    {
      this.App.UI.DismissBlocker();
      this.App.UI.ShowPopupWindow(this.GetPopupSecondCloudUpload());
    };
    // Every popup in this class uses the 155 by 120 size and hides the middle button.
    uiWindowInfo.WidthSize = 155;
    uiWindowInfo.HeightSize = 120;
    uiWindowInfo.BackAction = () => uiWindowInfo.LBttnAction();
    return uiWindowInfo;
  }

  private UIWindowInfo GetPopupSecondCloudUpload()
  {
    this.App.UI.CallBlocker(false);
    UIWindowInfo uiWindowInfo = new UIWindowInfo();
    uiWindowInfo.Title = this.App.Lang.Word(90090030);
    uiWindowInfo.Content = this.App.Lang.Word(90090031);
    uiWindowInfo.UseMargin = false;
    uiWindowInfo.MBActive = false;
    uiWindowInfo.LBActive = true;
    uiWindowInfo.LBttnText = this.App.Lang.Word(90002);
    uiWindowInfo.LBttnAction = () => this.App.UI.DismissBlocker();
    uiWindowInfo.RBActive = true;
    uiWindowInfo.RBttnText = this.App.Lang.Word(90090032);
    // This is the last upload step: both buttons only dismiss the blocker, so confirming and
    // cancelling close the same way.
    uiWindowInfo.RBttnAction = () => this.App.UI.DismissBlocker();
    uiWindowInfo.WidthSize = 155;
    uiWindowInfo.HeightSize = 120;
    uiWindowInfo.BackAction = () => uiWindowInfo.LBttnAction();
    return uiWindowInfo;
  }

  /// <summary>
  /// Download has three steps. The right button of the first and second opens the next step, and
  /// the third step's buttons only dismiss the blocker.
  /// </summary>
  public UIWindowInfo GetPopupFirstCloudDownload()
  {
    this.App.UI.CallBlocker(false);
    UIWindowInfo uiWindowInfo = new UIWindowInfo();
    uiWindowInfo.Title = this.App.Lang.Word(90091000);
    uiWindowInfo.Content = this.App.Lang.Word(90091001);
    uiWindowInfo.UseMargin = false;
    uiWindowInfo.MBActive = false;
    uiWindowInfo.LBActive = true;
    uiWindowInfo.LBttnText = this.App.Lang.Word(90002);
    uiWindowInfo.LBttnAction = () => this.App.UI.DismissBlocker();
    uiWindowInfo.RBActive = true;
    uiWindowInfo.RBttnText = this.App.Lang.Word(90090002);
    uiWindowInfo.RBttnAction = () =>
    {
      this.App.UI.DismissBlocker();
      this.App.UI.ShowPopupWindow(this.GetPopupSecondCloudDownload());
    };
    uiWindowInfo.WidthSize = 155;
    uiWindowInfo.HeightSize = 120;
    uiWindowInfo.BackAction = () => uiWindowInfo.LBttnAction();
    return uiWindowInfo;
  }

  private UIWindowInfo GetPopupSecondCloudDownload()
  {
    this.App.UI.CallBlocker(false);
    UIWindowInfo uiWindowInfo = new UIWindowInfo();
    uiWindowInfo.Title = this.App.Lang.Word(90091002);
    uiWindowInfo.Content = this.App.Lang.Word(90091003);
    uiWindowInfo.UseMargin = false;
    uiWindowInfo.MBActive = false;
    uiWindowInfo.LBActive = true;
    uiWindowInfo.LBttnText = this.App.Lang.Word(90002);
    uiWindowInfo.LBttnAction = () => this.App.UI.DismissBlocker();
    uiWindowInfo.RBActive = true;
    uiWindowInfo.RBttnText = this.App.Lang.Word(90091004);
    uiWindowInfo.RBttnAction = () =>
    {
      this.App.UI.DismissBlocker();
      // Advances to the last download step.
      this.App.UI.ShowPopupWindow(this.GetPopupThirdCloudDownload());
    };
    uiWindowInfo.WidthSize = 155;
    uiWindowInfo.HeightSize = 120;
    uiWindowInfo.BackAction = () => uiWindowInfo.LBttnAction();
    return uiWindowInfo;
  }

  private UIWindowInfo GetPopupThirdCloudDownload()
  {
    this.App.UI.CallBlocker(false);
    UIWindowInfo uiWindowInfo = new UIWindowInfo();
    uiWindowInfo.Title = this.App.Lang.Word(90091005);
    uiWindowInfo.Content = this.App.Lang.Word(90091006);
    uiWindowInfo.UseMargin = false;
    uiWindowInfo.MBActive = false;
    uiWindowInfo.LBActive = true;
    uiWindowInfo.LBttnText = this.App.Lang.Word(90002);
    uiWindowInfo.LBttnAction = () => this.App.UI.DismissBlocker();
    uiWindowInfo.RBActive = true;
    uiWindowInfo.RBttnText = this.App.Lang.Word(90091007);
    uiWindowInfo.RBttnAction = () => this.App.UI.DismissBlocker();
    uiWindowInfo.WidthSize = 155;
    uiWindowInfo.HeightSize = 120;
    uiWindowInfo.BackAction = () => uiWindowInfo.LBttnAction();
    return uiWindowInfo;
  }
}
