/*
 * Builds, places and retires the beast pawns of a battle from the slot dictionary
 * UserProperty.BeastSlots, and keeps the live pawns in GenerateBeasts, which the Finder is built
 * over. Initialize must run first because it caches the camera components, lane handler and parent
 * transform and creates both lists. Entering a slot writes the slot, instantiates a pawn on lane
 * 3, subscribes both camera listeners to its broadcaster and moves it to an empty lane. Exiting
 * frees the lane and parks the pawn in a destroy list. On a stage change those pawns are
 * destroyed, missing slot beasts are created, the list is shuffled and every pawn is laid out
 * again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleBeastGenerator
{
    public List<Beast> GenerateBeasts { get; private set; } = default;
    public BattleBeastFinder Finder { get; private set; } = default;

    public void Initialize()
    {
        this.battleCamDirector = App.Instance.BattleCamera.GetComponent<BattleCameraDirector>();
        this.battleCamZoomInOut = App.Instance.BattleCamera.GetComponent<BattleCameraZoomInOut>();

        this.laneHandler = GameHost.BattleLaneHandler;
        this.beastsParentTransform = GameHost.Bind.Battle.BeastsParent;

        this.GenerateBeasts = new List<Beast>();
        this.reserveDestroyBeasts = new List<Beast>();
        // The Finder is given the list created just above, so the list must exist before this
        // line.
        this.Finder = new BattleBeastFinder(this.GenerateBeasts);
    }

    public void PrepareBeasts()
    {
        // The snapshot keeps the loop apart from the writes that EnterTheBattle makes to
        // BeastSlots while it runs.
        var entryBeastDataWithSlots = UserProperty.BeastSlots.ToArray();

        if (entryBeastDataWithSlots.Length == 0)
            return;

        // True only when exactly one slot is loaded; createBeast then revives a beast whose
        // stamina is zero or less instead of sending it off in Battle_Escape.
        bool isLoadedSlotInOneBeast = entryBeastDataWithSlots.Length == 1 ? true : false;

        foreach (var keyValuePair in entryBeastDataWithSlots)
        {
            var slotEntry = new SlotEntryInfo();
            slotEntry.SlotID = keyValuePair.Key;
            slotEntry.EntryBeastData = keyValuePair.Value;

            this.EnterTheBattle(slotEntry, isLoadedSlotInOneBeast);
        }
    }

    //External Call With Event
    public void EnterTheBattle(SlotEntryInfo slotEntrytInfo, bool isLoadedSlotInOneBeast)
    {
        if (!UserProperty.BeastSlots.ContainsKey(slotEntrytInfo.SlotID))
        {
            //Empty Slot Just Add
            UserProperty.BeastSlots.Add(slotEntrytInfo.SlotID, slotEntrytInfo.EntryBeastData);
        }
        else
        {
            //Occupied Slot Just Replace
            UserProperty.BeastSlots[slotEntrytInfo.SlotID] = slotEntrytInfo.EntryBeastData;
        }

        var beastStatus = new BeastStatus(slotEntrytInfo.EntryBeastData);
        // The pawn requests Battle_Spawn, but createBeast may switch it to Battle_Escape.
        var beast = this.createBeast(slotEntrytInfo.EntryBeastData, this.beastsParentTransform, beastStatus, ePawnState.Battle_Spawn, isLoadedSlotInOneBeast);

        beast.OnBehaviorScoreBroadcaster.Subscribe(battleCamDirector.ListenToBehaviorState);
        beast.OnBehaviorScoreBroadcaster.Subscribe(battleCamZoomInOut.ListenToBehaviorState);

        this.setArrangementByLanePosition(beast);
    }

    //Internal Call
    public void EnterTheBattle(SlotEntryInfo slotEntrytInfo)
    {
        // This overload never applies the single-slot revival, so a beast with no stamina entering
        // this way starts escaping.
        this.EnterTheBattle(slotEntrytInfo, false);
    }

    //Event From BattleRickshawSlotCollider.RemoveTriggerPropEvent
    public void ExitTheBattle(SlotEjectInfo slotEjectInfo)
    {
        // The slot must be occupied, because the dictionary indexer throws for a missing key.
        var requestLaneID = UserProperty.BeastSlots[slotEjectInfo.SlotID];
        var targetBeast = GenerateBeasts.FirstOrDefault(beast => beast.SelfData.Serial == requestLaneID.Serial);

        //Legacy-call because of  PrepareBeasts state
        if (targetBeast != null)
        {
            this.laneHandler.UpdateUsedLaneInfo(targetBeast.PlayStat.CurStageLaneIndex, false);
            UserProperty.BeastSlots.Remove(slotEjectInfo.SlotID);
            // The pawn is not destroyed here. It stays in Battle_Escape and is destroyed at the
            // next stage change. Removing it from GenerateBeasts keeps the re-layout from placing
            // it again.
            this.reserveDestroyBeasts.Add(targetBeast);
            targetBeast.SetCurrentState(ePawnState.Battle_Escape);
            this.GenerateBeasts.Remove(targetBeast);
        }

        // Runs even when no pawn matched the slot's serial.
        GameHost.StageChanger.CheckStageChange(false);
    }

    public void SwapBeastInSlot(SlotSwapInfo slotSwapInfo)
    {
        var BeastSlots = UserProperty.BeastSlots;

        // Only slot data moves, not pawns. If both slots are filled, their contents swap. If only
        // one is filled, its beast moves to the other key. If neither is filled, nothing changes.
        if (BeastSlots.ContainsKey(slotSwapInfo.SlotID_A) && BeastSlots.ContainsKey(slotSwapInfo.SlotID_B))
        {
            var temp_A = BeastSlots[slotSwapInfo.SlotID_A];
            var temp_B = BeastSlots[slotSwapInfo.SlotID_B];

            BeastSlots[slotSwapInfo.SlotID_A] = temp_B;
            BeastSlots[slotSwapInfo.SlotID_B] = temp_A;
        }
        else if (BeastSlots.ContainsKey(slotSwapInfo.SlotID_A) && !BeastSlots.ContainsKey(slotSwapInfo.SlotID_B))
        {
            var temp_A = BeastSlots[slotSwapInfo.SlotID_A];
            BeastSlots.Remove(slotSwapInfo.SlotID_A);
            BeastSlots.Add(slotSwapInfo.SlotID_B, temp_A);
        }
        else if (BeastSlots.ContainsKey(slotSwapInfo.SlotID_B) && !BeastSlots.ContainsKey(slotSwapInfo.SlotID_A))
        {
            var temp_B = BeastSlots[slotSwapInfo.SlotID_B];
            BeastSlots.Remove(slotSwapInfo.SlotID_B);
            BeastSlots.Add(slotSwapInfo.SlotID_A, temp_B);
        }
    }

    //Extra
    public void ListenToStageChangeEvent()
    {
        // The order matters: old pawns are destroyed, missing ones are created and shuffled, all
        // of them are reset to lane 3, and then each is placed. Because of the reset, the
        // leftmost-beast check in getRelativeSpawnPos compares against pawns already placed in
        // this pass instead of last stage's positions.
        this.destroyReservedBeasts();
        this.updateGenerateBeastContainer();

        //관리 대상 비스트들의 위치값을 3번 Lane으로 초기화
        foreach (var beast in this.GenerateBeasts)
            beast.transform.position = this.laneHandler[3];

        foreach (var beast in this.GenerateBeasts)
            this.setArrangementByLanePosition(beast);
    }

    public void StartNewStage()
    {
        // Clears the standby flag that updateGenerateBeastContainer sets on newly created pawns.
        foreach (var beast in this.GenerateBeasts)
            beast.PlayStat.IsStandBy = false;
    }

    public void RequestLevelUpEvent(int id)
    {
        // Several pawns can share one data ID, and every one that matches refreshes its gauge.
        this.GenerateBeasts.ForEach(b => {
            if (b.SelfData.ID == id)
                b.SetStaminaGauge();
        });
    }

    public void RequestReloadStaminaGauge()
    {
        this.GenerateBeasts.ForEach(b => b.SetStaminaGauge());
    }

    private Beast createBeast(BeastData beastData, Transform beastGroup, BeastStatus beastStatus, ePawnState firstState, bool isLoadedSlotInOneBeast = false)
    {
        var beastObject = GameObjectCreator.InstantiateBeast(beastData.ID, this.laneHandler[3], beastGroup);
        var beast = beastObject.AddComponent<Beast>();

        // Example: a beast with stamina 0 and two loaded slots starts in Battle_Escape. With one
        // loaded slot, its stamina is set to 1 and it spawns normally.
        if (beastData.Stamina <= 0)
        {
            firstState = ePawnState.Battle_Escape;
        }

        // 더미 부위는 게소린 0 AI체력 0 이어서 슬롯에 넣으면 생성됨
        // 1개의 비스트가 있는 슬롯을 불러왔을 경우 체력을 1로 채우고 달리기
        if (isLoadedSlotInOneBeast && beastData.Stamina <= 0)
        {
            beastData.Stamina = 1;
            firstState = ePawnState.Battle_Spawn;
        }

        beast.InitializeWholeInfo(beastData, beastStatus, firstState);
        this.GenerateBeasts.Add(beast);

        return beast;
    }

    private void setArrangementByLanePosition(Beast beast)
    {
        // The lane is marked as used only after the pawn has been placed on it.
        var emptyLane = this.laneHandler.RequestEmptyLane();
        var spawnPos = this.getRelativeSpawnPos(emptyLane, beast); //앞쪽에 생성되는 비스트의 간격 체크

        beast.SetPositionByLane(spawnPos);
        beast.SetPlayStatusByLane(emptyLane);
        this.laneHandler.UpdateUsedLaneInfo(emptyLane.LaneNumber, true);
    }

    private Vector3 getRelativeSpawnPos(LaneInfo emptyLane, Beast beast)
    {
        var spawnPos = emptyLane.LanePos;
        var mostLeftSideBeast = this.Finder.FindMostLeftSideBeast(beast);

        //스폰 예정인 비스트가 가장 왼쪽에 생성 된 일반 비스트의 위치를 기준으로 스폰되도록 체크 (겹치면 안되기 때문)
        if (mostLeftSideBeast != null && mostLeftSideBeast.CurrentState != ePawnState.Battle_Escape)
        {
            // Example: if the leftmost beast is at x = 40, the new pawn goes to x = 17, and y and
            // z come from the lane.
            var gapValue = 23f;
            spawnPos.x = mostLeftSideBeast.transform.position.x - gapValue;
        }

        return spawnPos;
    }

    private void destroyReservedBeasts()
    {
        foreach (var beast in this.reserveDestroyBeasts)
            Object.Destroy(beast.gameObject);
        
        // Clearing the list stops the next stage change from destroying the same objects again.
        this.reserveDestroyBeasts.Clear();
    }

    /// <summary>
    /// BeastSlot에 있는 beastData를 탐색하여 GenerateBeasts 컨테이너에 수거하는 작업
    /// </summary>
    private void updateGenerateBeastContainer()
    {
        var slots = UserProperty.BeastSlots;
        var generateTargetBeasts = new List<BeastData>();

        foreach (var kvBeast in slots)
        {
            // Slots whose serial has no pawn are collected here and created in the next loop.
            var sameBeast = this.GenerateBeasts.FirstOrDefault(beast => beast.SelfData.Serial == kvBeast.Value.Serial);

            if (sameBeast == null)
                generateTargetBeasts.Add(kvBeast.Value);
        }

        foreach (var beastData in generateTargetBeasts)
        {
            var beastStatus = new BeastStatus(beastData);
            var _generateBeast = this.createBeast(beastData, this.beastsParentTransform, beastStatus, ePawnState.Battle_Spawn);
            var generateBeast = _generateBeast.GetComponent<Beast>();

            // New pawns wait in standby until StartNewStage clears the flag.
            generateBeast.PlayStat.IsStandBy = true;
        }

        //비스트들의 스폰 위치를 랜덤화 시킨다.
        for (int i = 0; i < this.GenerateBeasts.Count; i++)
        {
            // Random.Range with integers excludes the upper bound, so every index from 0 to Count
            // - 1 can be picked. Example: with 3 pawns, index 0 may swap with 0, 1 or 2.
            var randomIndex = Random.Range(0, this.GenerateBeasts.Count);

            //리스트 스와핑 알고리즘
            var temp = this.GenerateBeasts[i];
            this.GenerateBeasts[i] = this.GenerateBeasts[randomIndex];
            this.GenerateBeasts[randomIndex] = temp;
        }

        //컨테이너(GenerateBeasts)에 있는 데이터가 플레이 데이터가 손상되지 않도록,(exceptBeastData)
        //다음 비스트의 상태 정보 복구 ( 스태미나 관리 )
        foreach (var beast in this.GenerateBeasts)
        {
            // Escaping pawns keep their state and do not get the stamina recovery.
            if (beast.CurrentState != ePawnState.Battle_Escape)
            {
                beast.ListenToStageChangeEvent();
                beast.SetCurrentState(ePawnState.Battle_Spawn);
                beast.RecoveryStaminaByStageChange();
            }
        }
    }

    private List<Beast> reserveDestroyBeasts;
    private BattleLaneHandler laneHandler;

    private BattleCameraDirector battleCamDirector;
    private BattleCameraZoomInOut battleCamZoomInOut;

    private Transform beastsParentTransform;
}
