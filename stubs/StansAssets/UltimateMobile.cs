// Stand-in for Stan's Assets Ultimate Mobile (global namespace): the game-service UI calls, refused as no player
// is signed in, and the cross-platform product description.
using SA.Common.Pattern;
using UnityEngine;

/// <summary>
/// Platform game-service UI.
/// </summary>
public class UM_GameServiceManager : Singleton<UM_GameServiceManager>
{
    public void ShowAchievementsUI()
    {
        Debug.LogWarning("UM_GameServiceManager: not connected, achievements UI not shown");
    }

    public void ShowLeaderBoardsUI()
    {
        Debug.LogWarning("UM_GameServiceManager: not connected, leaderboards UI not shown");
    }
}

/// <summary>
/// A product described for every store.
/// </summary>
public class UM_InAppProduct
{
    public string id { get; set; }

    public string DisplayName { get; set; }

    public string Description { get; set; }

    public float ActualPriceValue { get; set; }

    public string LocalizedPrice { get; set; }

    public string CurrencyCode { get; set; }
}
