/*
 * Splits the screen between a lower lobby view and an upper battle view, and keeps world-space
 * measurements for both. Lobby measurements come from the lobby camera and scene markers. The
 * battle camera's viewport and orthographic size are then derived from them, so both views show
 * the same world units per pixel. Initialize runs the steps in the order each one depends on.
 */
using UnityEngine;

public class GameScreen
{
    private Transform BattleCameraT;
    private float battleAreaHeight;

    public float ScreenRate { get; private set; }

    public float LobbyScreenSize { get; private set; }

    public float LobbyScreenWorldRate { get; private set; }

    public float LobbyWorldWidth { get; private set; }

    public float LobbyOffsetTop { get; private set; }

    public float LobbyOffsetBottom { get; private set; }

    public Vector2 LobbyOffsetLeftTop { get; private set; }

    public Vector2 LobbyOffsetRightTop { get; private set; }

    public float LobbyOffsetLeft { get; private set; }

    public float LobbyOffsetRight { get; private set; }

    public readonly float LobbyHeightRate = 0.675f;

    public float LobbyWorldOffsetFloorTop { get; private set; }

    public float LobbyWorldOffsetFloorBottom { get; private set; }


    public float BattleScreenSize
    { get { return App.Instance.BattleCamera.orthographicSize; } }

    public float BattleWorldWidth
    {
        get
        {
            //Area Height pure rate
            float battleScreenSize = BattleScreenSize * (1.0f / battleAreaHeight);
            return (battleScreenSize) * 2 * ScreenRate;
        }
    }

    /// <summary>
    /// InitializeBattleSpace places the battle view's bottom edge on the lobby top, so the lobby's
    /// top-left corner is also the battle view's bottom-left.
    /// </summary>
    public Vector2 BattleOffsetLeftBottom { get { return LobbyOffsetLeftTop; } }

    public void Initialize()
    {
        InitializeLobbySpace();
        InitializeSafeAreaBattleCamera();
        InitializeBattleSpace();
    }

    public void InitializeLobbySpace()
    {
        Vector3 lobbyCamPos = App.Instance.LobbyCamera.transform.position;

        ScreenRate = (float)Screen.width / Screen.height;

        LobbyScreenSize = App.Instance.LobbyCamera.orthographicSize;
        // An orthographic size is half the view height, so the width is size × 2 × aspect.
        // LobbyScreenWorldRate then gives world units per screen pixel.
        LobbyWorldWidth = LobbyScreenSize * 2 * ScreenRate;
        LobbyScreenWorldRate = LobbyWorldWidth / Screen.width;

        float halfLobbyWidth = LobbyWorldWidth * 0.5f;
        // Left and right are measured around x = 0, not around the camera's x.
        LobbyOffsetLeft = -halfLobbyWidth;
        LobbyOffsetRight = halfLobbyWidth;

        LobbyOffsetTop = GameHost.Bind.Lobby.LobbyTop.position.y;
        LobbyOffsetBottom = lobbyCamPos.y - LobbyScreenSize;
        LobbyOffsetLeftTop = new Vector2(LobbyOffsetLeft, LobbyOffsetTop);
        LobbyOffsetRightTop = new Vector2(LobbyOffsetRight, LobbyOffsetTop);

        LobbyWorldOffsetFloorTop = GameHost.Bind.Lobby.Floor.transform.position.y;
        LobbyWorldOffsetFloorBottom = GameHost.Bind.Lobby.MainMenuTop.transform.position.y;
    }

    public void InitializeDefaultBattleCamera()
    {
        // Uses the fixed LobbyHeightRate split instead of the measured LobbyTop marker.
        battleAreaHeight = 1 - LobbyHeightRate;
        App.Instance.BattleCamera.rect = new Rect(0, LobbyHeightRate, 1.0f, battleAreaHeight);

        float battleScreenSize = LobbyScreenSize * battleAreaHeight;
        App.Instance.BattleCamera.orthographicSize = battleScreenSize;
    }

    public void InitializeSafeAreaBattleCamera()
    {
        float lobbyTopY = GameHost.Bind.Lobby.LobbyTop.position.y;
        float lobbyWorldHeight = LobbyScreenSize * 2;

        // This is the fraction of screen height the lobby fills, from its bottom up to LobbyTop.
        // For example, size 10, bottom -10 and top 3.5 give 13.5 / 20 = 0.675, so the battle
        // viewport is 0.325 and the battle size is 3.25. It needs InitializeLobbySpace first.
        float lobbyAreaHeightRate = (lobbyTopY - LobbyOffsetBottom) / lobbyWorldHeight;

        battleAreaHeight = 1 - lobbyAreaHeightRate;
        App.Instance.BattleCamera.rect = new Rect(0, lobbyAreaHeightRate, 1.0f, battleAreaHeight);

        float battleScreenSize = LobbyScreenSize * battleAreaHeight;
        App.Instance.BattleCamera.orthographicSize = battleScreenSize;
    }

    public void InitializeBattleSpace()
    {
        BattleCameraT = App.Instance.BattleCamera.transform;
        float battleScreenSize = App.Instance.BattleCamera.orthographicSize;
        Vector3 battleCamPos = BattleCameraT.position;
        // Camera y minus the size is the view's bottom edge, so the battle view starts exactly at
        // LobbyOffsetTop.
        battleCamPos.y = LobbyOffsetTop + battleScreenSize;
        BattleCameraT.position = battleCamPos;
    }

    /// <summary>
    /// Both of these need InitializeBattleSpace to have set BattleCameraT.
    /// </summary>
    public float GetBattleViewOffsetLeft() { return BattleCameraT.position.x - BattleWorldWidth * 0.5f; }
    public float GetBattleViewOffsetRight() { return BattleCameraT.position.x + BattleWorldWidth * 0.5f; }
}
