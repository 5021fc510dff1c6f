/*
 * Option values that App.ApplyUserSetting copies into UserProperty and applies.
 */
using UnityEngine;

public class OptionData
{
    public int BGM;
    public int SFX;
    public int Frame;
    public bool PreventSleep;
    public bool DidRating;
    public bool PushNotice;
}
