using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SubScene_Lobby : SubScene
{
    public Dictionary<eBeastRole, Color> RoleColorDic = new Dictionary<eBeastRole, Color>();

    /// <summary>
    /// Margins added to the fence (minX, maxX, top, bottom). The signs pull the fence inward.
    /// </summary>
    Vector4 lobbyFenceMargin = new Vector4(5.0f, -3.0f, 1.0f, -4.5f);

    public RectTransform LobbyAreaRect;
    public Transform LobbyTop;
    public GameObject BeastParent;
    public GameObject Floor;
    public GameObject FloorMesh;
    public GameObject MainMenuTop;
    public UINoneTouchGuide NoneTouchGuide;


    [Space(10f)]
    public UIBeastCreator BeastCreator;

    // UI버튼 영역
    [Space(10f)]
    public Text Gold;
    public Text Candy;
    public Text Meat;
    public Text Level;

    // 상단 메인 메뉴
    [Space(10f)]
    public UITabMenu MainMenu;

    // 메인메뉴 : 탑
    [Space(10f)]
    public UILevelBeastTab LevelBeastTab;
    public Gradient BeastGradeColors;

    #region Purchase
    public UILevelCreateItem LevelCreateItemCandy;
    public UILevelCreateItem LevelCreateItemCreatorUpgrade;
    public UILevelCreateItem LevelCreateItemOverclock;

    public UILevelBattleItem LevelBattleItemCandy;

    public UILevelInventBind LevelInventBind;
    public UIQuestItem QuestItem;
    public UIBookBeastElement BookBeastElement;


    public UIShopBookTypeElement ShopIAPElement;
    public UIShopIAPPartPackItem ShopIAPPackageElement;


    public UIShopBookTypeElement ShopMeatElement;

    public UIShopGamePartGoldItem ShopGameGoldItem;
    public UIShopGamePartSpeedItem ShopGameSpeedItem;
    public UIShopADPartItem ShopADItem;
    #endregion

    // 도감 카운트
    [Space(10f)]
    public Text BeastCount;
    public Text BeastMaxCount;

    // 자동 생성 버튼
    [Space(10f)]
    public UIAutoUnion AutoUnion;
    public UIAutoCreator AutoCreator;

    // 레인 슬롯
    [Space(10f)]
    public UIBeastLaneSlot LaneSlotSample;
    public Animator BeastESCAnim;

    public UILaneESCPool BeastESCPool;



    // 장비 슬롯
    [Space(10f)]
    public UIEquipSetSlot EquipSetSlotSample;
    public UIEquipInventorySlot EquipInvenSlotSample;

    [Space(5f)]
    public UIEquipMicrowaveSlot[] EquipMicrowaveSlots;

    public UIEquipMicrowaveButton EquipMicrowaveButton;
    public UIEquipEmergencySlot EquipEmergencySlot;
    public UIEquipTrashSlot EquipTrashSlot;

    public Image EquipFakePickItem;

    public UIEquipItemInfo EquipItemInfo;

    [Space(10f)]
    public List<RoleColor> EquipRoleColors;
    public Gradient EquipLevelColors;

    // 다수의 UI Window
    [Space(10f)]
    public UILevelAccountWindow AccountLevelUp;

    public UINewBeastWindow NewBeast;

    public UIHelpWindow HelpWindow;

    public UIOptionWindow OptionWindow;

    // 잠겨있는 버튼들
    [Space(10f)]
    public List<UILockButton> LockButtons;
    public UIUnlockEmphasis UnlockEmphasis;
    public UIUnlockEmphasis EquipEmphasis;
    public UIUnlockEmphasis QuestEmphasis;

    // 보상 알림 영역
    [Space(10f)]
    public GameObject RewardNoticeMain;
    public GameObject RewardNoticeQuest;
    public GameObject RewardNoticeBook;

    // 옵션 버튼
    [Space(10f)]
    public Button Option;

    public EventTrigger GSLeaderBoard;
    public EventTrigger GSAchievement;

    // 튜토리얼 인터페이스
    [Space(10f)]
    public UITutorial Tutorial;

    /// <summary>
    /// Keys 0 to 4 match lane indices; filled in LateInitialize.
    /// </summary>
    public Dictionary<int, UIBeastLaneSlot> LaneSlots { get; set; }

    #region 바운드 위치 초기화
    const int CellCount = 10;
    #endregion

    /// <summary>
    /// Stretches the lobby rect vertically from bottom up to screenRate, both as anchor fractions
    /// of the canvas.
    /// </summary>
    public void Initialize(float screenRate, float bottom = 0)
    {
        LobbyAreaRect.anchorMax = new Vector2(LobbyAreaRect.anchorMax.x, screenRate);
        LobbyAreaRect.anchorMin = new Vector2(LobbyAreaRect.anchorMin.x, bottom); ;
        SetUIRatio();
    }

    /// <summary>
    /// The fence must come before the grid, because the grid spacing is derived from the fence.
    /// </summary>
    public void LateInitialize()
    {
        SetLobbyFence();    // 로비 영역 검증기
        InitializeGrid();

        BeastCreator.Initialize();

        InitializeLaneSlots();

        GameHost.LobbyRuler.Initialize();
    }

    /// <summary>
    /// Called twice, this would throw on Add and make more slot copies.
    /// </summary>
    void InitializeLaneSlots()
    {
        LaneSlots = new Dictionary<int, UIBeastLaneSlot>();

        // 0번레인
        LaneSlots.Add(0, LaneSlotSample);
        LaneSlotSample.Initiailize(0);

        // 나머지 1~4 레인 생성
        for (int i = 1; i < 5; ++i)
        {
            // Copies the sample slot to make lanes 1 to 4.
            var newSlot = GameObjectCreator.MakeBro(LaneSlotSample.gameObject);

            var slot = newSlot.GetComponent<UIBeastLaneSlot>();
            slot.Initiailize(i);
            LaneSlots.Add(i, slot);
        }

        // 숙주 역할군별 장비 색상 미리 뽑아놓기.
        foreach (eBeastRole role in Enum.GetValues(typeof(eBeastRole)))
            foreach (RoleColor _roleCol in EquipRoleColors)
                if (_roleCol.Role == role)
                    RoleColorDic.Add(role, _roleCol.Color);
    }

    [Serializable]
    public class RoleColor
    {
        public eBeastRole Role;
        public Color Color;
    }

    public void ActiveLockButton()
    {
        LockButtons.ForEach(l => { l.Initialize(); });
    }

    #region Lobby
    // 로비 영역 랜덤 영역 처리
    public Vector4 LobbyFence { get; private set; }
    public Vector2 LobbyCenter { get; private set; }
    public Vector2 CreatorPos
    {
        get {
            Vector2 pos = (Vector2)BeastCreator.transform.position;
            pos.y += BeastCreator.PositionCorrectY;
            return pos;
        }
    }
    public float CreatorRadius { get { return BeastCreator.Radius; } }

    // 비스트가 렌더되는 상단 영역
    public float BeastRenderLimitY { get { return GameHost.GameScreen.LobbyOffsetTop - 5; } }
    // 정령 아이콘이 렌더되는 상단 영역
    public float SpiritIconRenderLimitY { get { return GameHost.GameScreen.LobbyOffsetTop - 3; } }

    // 셋업할 때 영상비에 따라 최적화 될 수 있게 열어두었다.
    public void SetLobbyFence()
    {
        GameScreen gameScreen = GameHost.GameScreen;

        var mainCam = App.Instance.LobbyCamera;
        var mainCamPos = mainCam.transform.position;

        // 로비 하단
        float lobbyFenceMinY = Floor.transform.position.y;

        // 로비 상단(메인메뉴 탭 바 상단).
        float lobbyFenceMaxY = GameHost.Bind.Lobby.MainMenuTop.transform.position.y;

        // 아이폰처럼 화면이 긴 경우엔 자유비행시 날아오는 숙주가 끼어드는 현상이 있으므로 화면이 16:10보다 길 대는 양 옆 자유비행 범위를 넓힌다.
        if (PhoneInfo.ScreenType == eScreenType.Wide3_4)
        {
            lobbyFenceMargin.x += 5.5f;

            lobbyFenceMargin.y -= 5.5f;

            lobbyFenceMargin.w -= 0.5f;

            // upward == false인 Spirit은 지정 범위 밖으로 나갈 수 있다.
        }

        var lobbyWidth = gameScreen.LobbyWorldWidth; // 로비의 실제 너비(월드)
        float lobbyFenceMinX = -lobbyWidth * 0.5f;
        float lobbyFenceMaxX = lobbyWidth * 0.5f;

        // 로비 영역 가장자리 고정(메인 카메라 고정 구도 이용)
        // z is the fence's bottom and w its top.
        LobbyFence = new Vector4(lobbyFenceMinX, lobbyFenceMaxX, lobbyFenceMaxY, lobbyFenceMinY) + lobbyFenceMargin;
        LobbyCenter = new Vector2(mainCamPos.x, (LobbyFence.z + LobbyFence.w) * 0.5f);
    }

    public bool IsInLobbyFence(Vector2 pos)
    {
        // 좌우 상하 한계 체크
        if (pos.x < LobbyFence.x || LobbyFence.y < pos.x ||
          pos.y < LobbyFence.z || LobbyFence.w < pos.y)
        {
            return false;
        }

        // 생산기구 영역 체크
        if (IsOutsideCreator(pos) == false)
        {
            return false;
        }

        return true;
    }

    public Vector2 GetRandomPosInsideFence(float margin)
    {
        // Random.Range with min greater than max does not fail, so a margin wider than the fence
        // gives points outside it.
        var posX = UnityEngine.Random.Range(LobbyFence.x + margin, LobbyFence.y - margin);
        var posY = UnityEngine.Random.Range(LobbyFence.z + margin, LobbyFence.w - margin);

        var pos = new Vector2(posX, posY);

        // 생산기구 영역에 들어갈 경우 그 영역에 대한 처리가 힘들어져서 마이너스 파워가 계속 적용되는
        // 버그가 있었는데 그럴 경우 계속 다른 위치를 찾도록.
        // 이건 로직이고(Innert Pos) 그림자는 다르므로.
        if (IsOutsideCreator(pos))
            return pos;
        else
            return GetRandomPosInsideFence(margin);
    }

    public bool IsOutsideCreator(Vector2 pos)
    {
        Vector2 offset = CreatorPos - pos;
        float dist = offset.magnitude;
        // Points exactly on the radius count as inside the creator.
        return (dist > CreatorRadius);
    }

    bool DrawGizmo = true;
    void OnDrawGizmos()
    {
        // Gizmos are drawn only in play mode, once the fence has been set.
        if (DrawGizmo == false || Application.isPlaying == false)
            return;

        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(new Vector2(LobbyFence.x, LobbyFence.z), new Vector2(LobbyFence.y, LobbyFence.z));
        Gizmos.DrawLine(new Vector2(LobbyFence.x, LobbyFence.w), new Vector2(LobbyFence.y, LobbyFence.w));
    }
    #endregion // 로비 영역 가장자리 처리

    #region Grids
    public float GridSpaceX  { get; private set; }
    public float GridSpaceY  { get; private set; }

    /// <summary>
    /// Splits the fence into a 10 by 10 grid. Example: a fence from -10 to 10 gives a GridSpaceX of
    /// 2.
    /// </summary>
    public void InitializeGrid()
    {
        float xSector = Mathf.Abs(LobbyFence.x) + Mathf.Abs(LobbyFence.y);//유동적
        // This assumes z and w have the same sign; its result can be negative depending on how
        // they relate.
        float ySector = Mathf.Abs(LobbyFence.w) - Mathf.Abs(LobbyFence.z);//유동적?

        int gridCount = CellCount;

        GridSpaceX = xSector / gridCount;
        GridSpaceY = ySector / gridCount;
    }

    // 그리드 x,y격자 위치을 0행 기준으로 적용시킨 x, y좌표로 변환
    public float GetGridXPos(int offsetX)
    {
        return LobbyFence.x + GridSpaceX * offsetX + GridSpaceX * 0.5f;
    }

    public float GetGridYPos(int offsetY)
    {
        return LobbyFence.z + GridSpaceY * offsetY + GridSpaceY * 0.5f;
    }

    public Vector2 GetLobbyPosByGrid(int x, int y)
    {
        float xw = GetGridXPos(x);
        float yw = GetGridYPos(y);
        return new Vector2(xw, yw);
    }

    // 그리드 x축 좌표(0행기준)를 해당 격자 위치로 적용시킨 격자 x, y좌표로 변환
    public int GetGridXFromPos(float xPos)
    {
        xPos += Mathf.Abs(LobbyFence.x);
        return (int)(xPos / GridSpaceX);
    }

    public int GetGridYFromPos(float yPos)
    {
        // Matches GetGridYPos only when fence.z >= 0, since it subtracts the absolute value.
        yPos -= Mathf.Abs(LobbyFence.z);
        return (int)(yPos / GridSpaceY);
    }
    #endregion // 로비 영역 격자 처리
}
