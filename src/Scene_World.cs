/*
 * Ties the lobby and battle sub-scenes together and exposes shared colors, currency sprites and
 * the lobby's currency and level texts. Initialize sets up cameras, safe areas and both sub-scenes
 * in a fixed order. Fence checks and no-touch guide requests are passed on to the lobby.
 */
using UnityEngine;


using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class Scene_World : MonoBehaviour
{
    // =========================================================================
    // 공통상수
    // =========================================================================
    [Header("로비 상수 값들")]
    [Space(5f)]
    public Color BaseEnableColorGold;
    public Color BaseEnableColorCandy;
    public Color BaseEnableColorMeat;
    public Color BaseDisableColor;
    public Color BaseWarningColor;
    public Color MeatColor;

    public Sprite GoldSprite;
    public Color GoldColor;
    public Sprite CandySprite;
    public Color CandyColor;

    public SubScene_Battle Battle { get; set; }
    public SubScene_Lobby Lobby { get; set; }

    /// <summary>
    /// These read through Lobby, so they throw until Lobby has been assigned.
    /// </summary>
    public Text Gold { get { return Lobby.Gold; } }
    public Text Candy { get { return Lobby.Candy; } }
    public Text Meat { get { return Lobby.Meat; } }
    public Text Level { get { return Lobby.Level; } }

    // 접속자 초기화(로비직후 + 스테이지 실행직후)시에 필요한 체크항목들
    public CheckDependedIAP IAPChecker;
    public CheckDependedGameService GameServiceChecker;

    /// <summary>
    /// Lobby and Battle must be assigned before this runs. Lobby.LateInitialize runs last because
    /// it builds the lobby fence and grid from world positions and GameScreen's lobby width, after
    /// both canvases, safe areas and GameScreen have been set up.
    /// </summary>
    public void Initialize()
    {
        Destroy(Lobby.NoUseAreaGuideObj);
        Destroy(Battle.NoUseAreaGuideObj);

        GameHost.GameScreen.InitializeDefaultBattleCamera();

        // Each canvas is tied to its own camera, so lobby and battle UI render in separate views.
        Battle.Canvas.worldCamera = App.Instance.BattleCamera;
        Lobby.Canvas.worldCamera = App.Instance.LobbyCamera;

        Lobby.UIBounds.SetUISafeArea();
        Battle.UIBounds.SetUISafeArea();

        // Both sub-scenes take the same LobbyHeightRate: the lobby uses it as its area's top
        // anchor.
        Lobby.Initialize(GameHost.GameScreen.LobbyHeightRate);
        Battle.Initialize(GameHost.GameScreen.LobbyHeightRate);

        GameHost.GameScreen.Initialize();

        Lobby.LateInitialize();
    }

    /// <summary>
    /// True only when the point is inside the lobby fence's bounds and farther from the creator
    /// than its radius.
    /// </summary>
    public bool IsInLobbyFence(Vector2 pos)
    {
        if (Lobby.IsInLobbyFence(pos))
        {
            return true;
        }
        return false;
    }

    public void RequestNoTouchGuide(UINoneTouchGuide.Requestor requestor)
    {
        Lobby.NoneTouchGuide.RequestGuide(requestor);
    }
}
