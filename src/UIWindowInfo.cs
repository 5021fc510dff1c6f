/*
 * Settings for one popup window, read by UIWindowElement.SetText. By default the window is 150 by
 * 100, with the left and right buttons on, the middle one off and no resource shown.
 */
using System;

public class UIWindowInfo
{
    public int WidthSize = 150;
    public int HeightSize = 100;

    public bool IsQuitGameWindow = false;

    public string Title;
    public string Content;
    public string LBttnText;
    public string MBttnText;
    public string RBttnText;

    public bool ShowGold;
    public bool ShowCandy;
    public bool ShowMeat;
 public long ResourceAmount;

    public bool LBActive = true;
    public bool MBActive;
    public bool RBActive = true;

    public bool UseMargin;
    public int MarginPos = 1;

    public Action LBttnAction;
    public Action MBttnAction;
    public Action RBttnAction;
    public Action BackAction;
}
