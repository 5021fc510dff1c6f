using UnityEngine;
using System;

public static class BuildInfo
{
    public static bool IsLoaded = false;
    public static int BundleVersion = -1;
    public static string DisplayVersion = null;
    public static int PatchCount = -1;
    public static void Initiaize()
    {
        // >> Load build info....
        var buildInfo = Assets.GetBuildInfo();
        if (null == buildInfo)
        {
            return;
        }
        // Text with fewer than six lines throws here, before IsLoaded is set.
        var split = buildInfo.text.Split('\n');
        // >> 3 : BundleVerion
        BundleVersion = int.Parse(split[3]);
        // >> 4 : DisplayVersion
        DisplayVersion = split[4];
        // >> 5 : PatchCount
        PatchCount = int.Parse(split[5]);
        IsLoaded = true;
    }
}
