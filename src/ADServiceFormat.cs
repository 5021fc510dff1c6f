/*
 * Base for the ad formats: a load result starting at UNKNOWN and access to the app's ADService.
 */
using UnityEngine;

public class ADServiceFormat
{
    protected enum LoadResult
    {
        UNKNOWN,
        LOADED,
        FAIL
    }

    protected LoadResult result = LoadResult.UNKNOWN;

    protected ADService ADs
    {
        get { return App.Instance.ADs; }
    }

    public bool Initialized { get; private set; }
}
