/*
 * Runs the lobby's beasts. It spawns BeastSpirit objects from saved data, keeps Babies in step
 * with UserProperty.BeastInLobby, and merges two nearby beasts of one grade into a higher grade. A
 * beast ID keeps its grade in all digits but the last, and a last digit of 1 marks a mutant. A
 * union adds 10 to the grade, sometimes 20, and may make the result a mutant. Changes are
 * announced through the broadcasters. The subscriptions made in Initialize react by reloading UI
 * parts, queuing new-beast windows and playing slot unlock effects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class LobbyRuler
{
    /// <summary>
    /// Per-instance mics: outside code can only listen to these through the Broadcaster properties,
    /// and it speaks through the RequestSlot*Say methods.
    /// </summary>
    private Broadcaster<SlotEjectInfo>.MIC onSlotEjectMic = new Broadcaster<SlotEjectInfo>.MIC();
    private Broadcaster<SlotEntryInfo>.MIC onSlotEntryMic = new Broadcaster<SlotEntryInfo>.MIC();
    private Broadcaster<SlotSwapInfo>.MIC onSlotSwapMic = new Broadcaster<SlotSwapInfo>.MIC();

    /// <summary>
    /// These are static, so every LobbyRuler instance speaks into the same four broadcasters, and
    /// the static properties expose them without an instance.
    /// </summary>
    private static Broadcaster<int>.MIC onBeastLevelUpMic = new Broadcaster<int>.MIC();
    private static Broadcaster<int>.MIC onUnionMic = new Broadcaster<int>.MIC();
    private static Broadcaster<int>.MIC onMutantMic = new Broadcaster<int>.MIC();
    private static Broadcaster.MIC onBeastCountChangeMic = new Broadcaster.MIC();

    public bool IsOnClickBeast { get; set; }

    /// <summary>
    /// Each spirit is added in CreateBeastLobbyPrefab and removed in RemoveBeastBaby. The list also
    /// holds spirits created for battle slots, so its count covers them too.
    /// </summary>
    public List<BeastSpirit> Babies = new List<BeastSpirit>();

    public UILevelBeast LevelBeast = new UILevelBeast();
    public UILevelCreate LevelCreate = new UILevelCreate();
    public UILevelBattle LevelBattle = new UILevelBattle();
    public UILevelInvent LevelInvent = new UILevelInvent();
    public UIEquip EquipMaster = new UIEquip();
    public UIQuest QuestMaster = new UIQuest();
    public UIBookBeast BookBeast = new UIBookBeast();
    public UIShopIAPPart ShopIAPPart = new UIShopIAPPart();
    public UIShopGamePart ShopGamePart = new UIShopGamePart();
    public UIShopADPart ShopADPart = new UIShopADPart();
    public UIGameService GameService = new UIGameService();
    public UILane BattleSlot = new UILane();

    /// <summary>
    /// This is the base lobby scale; GetBeastSize multiplies it by a per-ID rate.
    /// </summary>
    public readonly float BeastSize = 7;

    public SubScene_Lobby LobbyBind { get { return GameHost.Bind.Lobby; } }

    public static Broadcaster<int> OnBeastLevelUpBroadcaster
    { get { return onBeastLevelUpMic.Broadcaster; } }
    public static Broadcaster<int> OnUnionBroadcaster
    { get { return onUnionMic.Broadcaster; } }
    public static Broadcaster<int> OnMutantBroadcaster
    { get { return onMutantMic.Broadcaster; } }
    public Broadcaster<SlotEjectInfo> OnSlotEjectBroadcaster
    { get { return onSlotEjectMic.Broadcaster; } }
    public Broadcaster<SlotEntryInfo> OnSlotEntryBroadcaster
    { get { return onSlotEntryMic.Broadcaster; } }
    public Broadcaster<SlotSwapInfo> OnSlotSwapBroadcaster
    { get { return onSlotSwapMic.Broadcaster; } }
    public static Broadcaster OnBeastCountChangeBroadcaster
    { get { return onBeastCountChangeMic.Broadcaster; } }
    public bool IsInitialized { get; set; }

    public void Initialize()
    {
        // Subscriptions come first, so the broadcasters are already heard while the UI parts below
        // initialize.
        RegistSubscribes();

        // 여기있는 친구는 어차피 띄우지 않을 거라 일단 꺼놓고 시작
        LobbyBind.RewardNoticeQuest.SetActive(false);
        LobbyBind.RewardNoticeBook.SetActive(false);
        LobbyBind.RewardNoticeMain.SetActive(false);
        LobbyBind.AccountLevelUp.gameObject.SetActive(false);
        LobbyBind.NewBeast.gameObject.SetActive(false);

        LevelBeast.Initialize();
        LevelCreate.Initialize();
        LevelBattle.Initialize();
        LevelInvent.Initialize();
        EquipMaster.Initialize();
        QuestMaster.Initialize();
        BookBeast.Initialize();
        ShopGamePart.Initialize();
        ShopADPart.Initialize();
        GameService.Initialize();
        BattleSlot.Initialize();
    }

    public void LateInitialize()
    {
        // A slot is unlocked once the best cleared stage reaches its unlock stage. For example,
        // stage 12 unlocks a slot needing 10 and keeps one needing 15 locked.
        BattleSlot.SetAllLaneSlotEnableState();
        Dictionary<int, UIBeastLaneSlot> slots = GameHost.Bind.Lobby.LaneSlots;
        long stage = UserProperty.MaxClearStage.Value;
        foreach (var b in slots)
        {
            if (stage >= GameHost.GameDB.LaneSlotUnlockStageDic[b.Key])
            {
                b.Value.SetUnlockSlot();
            }
            else
            {
                b.Value.SetLockSlot();
            }
        }
        GameHost.Bind.Lobby.AutoUnion.Initialze();
        GameHost.Bind.Lobby.AutoCreator.Initialze();
    }

    public void LoadBeasts()
    {
        UserProperty.BeastInLobby.ForEach(b =>
        {
            int x = b.GridX;
            int z = b.GridY;
            // Each axis gets an offset in [-0.5, 0.5], which the 0.75 scale turns into at most
            // ±0.375 from the grid cell. This keeps beasts from one cell from stacking.
            Vector2 rand = new Vector2(UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f);
            Vector2 babyPos = GameHost.Bind.Lobby.GetLobbyPosByGrid(x,z) + rand * 0.75f;
            CreateBeastLobbyPrefab(b, babyPos, ePawnState.Lobby_Idle);
        });

        // 로딩했던 장난감을 슬롯에 배정하고 착용 상태로 전환
        foreach (var slot in UserProperty.BeastSlots)
        {
            // slotID, slotData
            BeastSpirit spirit = CreateBeastLobbyPrefab(slot.Value, Vector2.zero, ePawnState.Lobby_Picked);
            // slotID, baby, isready, entry
            BattleSlot.SetBeastSlotIconMode(slot.Key, spirit, false, true);
        }
        // 착용시 슬롯 활성 확인
        BattleSlot.CheckSlotActive();

        UserProperty.SetBeastKnownMaxID();

        RefreshBeastCountUI();
        RequestReloadBeastList();

        // This is set last, after every saved beast exists and the lists are reloaded.
        IsInitialized = true;
    }

    public void RegistSubscribes()
    {
        OnUnionBroadcaster.Subscribe(id =>
        {
            bool isNew;
            // Only a first discovery reloads the lists, the creator upgrade info and the new-beast
            // queue. The count change is announced for every union.
            UserProperty.SetBeastDiscovery(id, out isNew);

            if (isNew)
            {
                RequestReloadBeastList();
                LevelCreate.ItemDic[eLobbyStatus.CreatorUpgrade].ReloadInfo();
                EnqueueNewBeast(id);
            }
            onBeastCountChangeMic.Say();
        });

        OnBeastCountChangeBroadcaster.Subscribe(() =>
        {
            RefreshBeastCountUI();
        });

        // 스테이지 해금되서 슬롯이 해금. 
        var slots = GameHost.Bind.Lobby.LaneSlots;
        GameHost.OnUpdateMaxClearStageBroadcaster.Subscribe(() =>
        {
            var stage = UserProperty.MaxClearStage.Value;
            foreach (var b in slots)
            {
                if (stage >= GameHost.GameDB.LaneSlotUnlockStageDic[b.Key])
                {
                    b.Value.SetUnlockFXStart();
                }
            }
        });

        // 스태미나 회복 코루틴
        Observable.FromCoroutine(RecoveryBeast).Subscribe();

        // 어캐운트공격력 레벨업 시퀀스 완료 시 게임DB의 데이터 재로드
        UILevelAccountWindow.OnCloseWindow.Subscribe(GameHost.GameDB.ReloadStatusValues);

        // 뉴비 시리즈로 뉴비가 해금된 시점에서 연속으로 들을 수 있는 팝업에 대한 구독.
        // 뉴비가 연속으로 나오지 않도록 방지.
        if (UserProperty.BeastKnownMaxID < 1000100)
        {
            // The subscription is made only while the known maximum ID is below 1000100. After
            // that, closing the new-beast window shows the rate popup only when the known maximum
            // is one of the three listed IDs.
            UINewBeastWindow.OnCloseWindow.Subscribe(() =>
            {
                if (UserProperty.BeastKnownMaxID == 1000050 ||
                    UserProperty.BeastKnownMaxID == 1000070 ||
                    UserProperty.BeastKnownMaxID == 1000090)
                {
                    App.Instance.UI.ShowRatePopup();
                }
            });
        }
    }

    public void RefreshBeastCountUI()
    {
        GameHost.Bind.Lobby.BeastCount.text = Babies.Count.ToString();
        // Shows the live spirit count against the database's LobbySpace capacity.
        GameHost.Bind.Lobby.BeastMaxCount.text = GameHost.GameDB.LobbySpace.ToString();
    }

    public int GetBabyCount(int id)
    {
        // This matches the exact ID, so a mutant and the normal beast of the same grade are
        // counted separately.
        return Babies.FindAll(b => b.SelfData.ID == id).Count;
    }

    /// <summary>
    /// Builds the spirit object only; the caller adds the data to BeastInLobby if needed, as
    /// AddNewBeastSpirit does.
    /// </summary>
    public BeastSpirit CreateBeastLobbyPrefab(BeastData babyData, Vector2 spawnPos, ePawnState startState)
    {
        int id = babyData.ID;
        GameObject prefab = App.Instance.BeastElements.GetLobbyPrefab(id);
        GameObject obj = MonoBehaviour.Instantiate(prefab);
        obj.transform.SetParent(GameHost.Bind.Lobby.BeastParent.transform);
        obj.transform.position = spawnPos;
        // The object is named id_prefabName, for example "1000020_" followed by the prefab name.
        obj.name = string.Format("{0}_{1}",id, prefab.name);

        BeastSpirit spirit = obj.AddComponent<BeastSpirit>();
        // Data is initialized before the spirit state, and the size is set from GetBeastSize
        // before the spirit joins Babies.
        spirit.InitializeBeastData(babyData);
        spirit.InitializeBeastSpirit(startState);
        // 영물 크기 조절
        spirit.SetBeastSize(GetBeastSize(id));
        Babies.Add(spirit);

        return spirit;
    }

    public void RequestSlotEntrySay(SlotEntryInfo info)
    {
        onSlotEntryMic.Say(info);
    }

    public void RequestSlotEjectSay(SlotEjectInfo info)
    {
        onSlotEjectMic.Say(info);
    }

    public void RequestSlotSwapSay(SlotSwapInfo info)
    {
        onSlotSwapMic.Say(info);
    }

    public BeastSpirit RequestBeastSummon(Vector2 pos)
    {
        // 현재 게임 상태에서 갓 태어난 뉴비 아이디
        int babyID = GameHost.GameDB.NewbieID;
        // 갓 태어난 개체의 도감 발견 확인
        bool isNew;
        UserProperty.SetBeastDiscovery(babyID, out isNew);

        // 새로운 아이가 태어났다면
        if (isNew)
        {
            GameHost.LobbyRuler.RequestReloadBeastList();

            EnqueueNewBeast(babyID);

            // 그 아이가 돌연변이면
            if (babyID % 10 == 1)
            {
                onMutantMic.Say(babyID);
            }
        }

        // 그 아이가 돌연변이면 알리기
        if (babyID % 10 == 1)
        {
            ShowMutantAlarm(babyID);
        }

        // 갓 태어난 뉴비 아이디의 영물 생성
        // A newborn starts at full stamina: a rate of 1 of its max.
        BeastSpirit baby = AddNewBeastSpirit(babyID, pos, 1f, ePawnState.Lobby_Spawn);

        onBeastCountChangeMic.Say();

        return baby;
    }

    // 새로 생긴 영물을 객체와 데이터로 모두 추가 및 생성
    public BeastSpirit AddNewBeastSpirit
        (int beastID, Vector2 spawnPos, float staminaRate, ePawnState startState)
    {
        float maxHP = GameHost.GameDB.GetBeastMaxStamina(beastID);
        BeastData beast = new BeastData(beastID,++UserProperty.SerialBeast);
        beast.Stamina = maxHP * staminaRate;
        UserProperty.BeastInLobby.Add(beast);

        // 영물 객체 생성
        BeastSpirit spirit = CreateBeastLobbyPrefab(beast, spawnPos, startState);
        return spirit;
    }

    // 장비 획득. 조건에 따른 팝업 출력 시퀀스.
    public void LootEquipItem(int situation, int equipItemID = -1)
    {
        // situation은 1beast 2union 3harvest 4showad 5etc으로 한정지움.
        // 이 외는 모두 5etc로 통합해서 자유도 보장
        if (situation > 5 || situation < 1)
        {
            situation = 5;
        }

        string freeWord = App.Instance.Lang.Word(1901900);
        string situationWord = App.Instance.Lang.Word(1901900 + situation);
        string splashMsg = string.Format(freeWord, situationWord);
        App.Instance.UI.ShowSplash(splashMsg);

        LobbyBind.EquipEmphasis.Play();

        EquipMaster.LootEquipItem(equipItemID);
    }

    // 확률 보상으로 장비 획득. 조건에 따른 팝업 출력 시퀀스.
    public void RewardEquipItem()
    {
        string freeWord = App.Instance.Lang.Word(1901900);
        string situationWord = App.Instance.Lang.Word(1901905);
        string splashMsg = string.Format(freeWord, situationWord);
        App.Instance.UI.ShowSplash(splashMsg);

        var dic = GameHost.GameDB.EquipItemDic;
        List<int> canLootKeyList = new List<int>();
        foreach (var kv in dic)
        {
            // Only items whose LootableStage is at least 100 can be rewarded here.
            if (kv.Value.LootableStage >= 100)
            {
                canLootKeyList.Add(kv.Key);
            }
        }
        // Reseeds Unity's shared random generator from the current ticks, cast down to int.
        UnityEngine.Random.InitState((int)System.DateTime.UtcNow.Ticks);
        float sumChance = GameHost.GameDB.GetChanceSumEquipItem(canLootKeyList);
        // This is a roulette pick. With rounded chances of 30, 50 and 20 and a pick of 65, the
        // running sum reaches 30 and then 80, so the second item wins. With an empty list, target
        // stays -1, the same value LootEquipItem defaults to.
        float selectChance = UnityEngine.Random.value * sumChance;
        int chanceSum = 0;
        int target = -1;
        for (int i = 0; i < canLootKeyList.Count; i++)
        {
            int targetID = canLootKeyList[i];
            chanceSum += Mathf.RoundToInt(dic[targetID].DropChance);
            if (selectChance <= chanceSum)
            {
                target = targetID;
                break;
            }
        }

        EquipMaster.LootEquipItem(target);
    }

    public bool IsEnoughMeatUnion(BeastSpirit baby)
    {
        // 합성하는데 필요한 고기
        int meatCost = GameHost.GameDB.GetBeastUnionCost(baby.ID);
        // 유저가 가진 고기
        long currentMeat = UserProperty.Meat.Value;

        // 보유한 고기가 필요한 고기보다 적으면
        if (currentMeat < meatCost)
        {
            // 합성 실패!
            return false;
        }

        return true;
    }

    // 수동 합성
    public void RequestMenualUnion(BeastSpirit baby)
    {
        // 2f = 합성 가능 거리
        BeastSpirit sameBaby = FindSameSpirit(baby, 2f);

        // 합성 후보가 없다면
        if (sameBaby == null)
        {
            // 애초에 합성하지 않는다.
            return;
        }

        if (IsStageUnionableBeastGrade(baby.ID) == false)
        {
            // The gate and its message use the current grade's UnionableStage, not the result's.
            int stageCost = GameHost.GameDB.BeastDic[baby.ID].UnionableStage;
            string colorHex = ColorUtility.ToHtmlStringRGB(GameHost.GameDB.GetBeastGradeColor(baby.ID));
            string coloredWord = string.Format("<color=#{0}>{1}</color>", colorHex, App.Instance.Lang.Word(baby.ID));
            string splashMsg = string.Format(App.Instance.Lang.Word(80000030), stageCost, coloredWord);
            App.Instance.UI.ShowSplash(splashMsg);
            return;
        }

        if (IsEnoughMeatUnion(baby) == false)
        {
            Sprite icon = App.Instance.UIElements.MeatIcon;
            int meatCost = GameHost.GameDB.GetBeastUnionCost(baby.ID);
            string freeWord = string.Format(App.Instance.Lang.Word(80000020), meatCost);
            App.Instance.UI.ShowSplash(freeWord, icon);
            return;
        }

        // The result appears where the dragged beast stands. A manual union always spends meat.
        RequestUnion(baby, sameBaby, baby.transform.position, true);
    }

    public bool IsStageUnionableBeastGrade(int id)
    {
        int stageCost = GameHost.GameDB.BeastDic[id].UnionableStage;

        // True once the best cleared stage reaches the grade's UnionableStage.
        if (UserProperty.MaxClearStage.Value >= stageCost)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    // 같은 등급의 개체가 합성범위 안에 있는지 탐색
    public BeastSpirit FindSameSpirit(BeastSpirit baby, float unionDist)
    {
        Vector3 pos = baby.transform.position;
        Vector3 babyCenter = baby.Coll2D.bounds.center;
        // The base ID drops the mutant digit, so a normal beast and a mutant of the same grade can
        // merge. Grade 1000200 never finds a partner.
        int babyNormalID = baby.ID / 10 * 10;

        if (babyNormalID == 1000200)
        {
            return null;
        }
        // Find returns the first match in Babies order, not the nearest. Candidates must be
        // unlocked, not battle members, not picked, a different data object of the same grade, and
        // within unionDist of the collider-bounds centers.
        BeastSpirit candid = Babies.Find(t =>
        {
            // 잠겨있으면 통
            if (t.SelfData.IsLock) return false;

            // 전장에 장착되어있는 녀석이면 통!
            if (t.SelfData.IsBattleMember) return false;

            // 여기서부터 그 밖의 조건
            int wantBabyId = t.SelfData.ID;
            int tNormalID = wantBabyId / 10 * 10;

            // 같은 등급인가?
            if (tNormalID != babyNormalID)
            {
                // 내가 찾는 개체가 아니다.
                return false;
            }

            // 내가 찾는 개체가 이 녀석이면 통(BeastData가 동일하면 스킵)
            if (t.SelfData == baby.SelfData)
            {
                return false;
            }

            // 착용상태면 통
            if (t.CurrentState == ePawnState.Lobby_Picked)
            {
                return false;
            }

            float candidDist = (t.Coll2D.bounds.center - babyCenter).magnitude;

            // 합성 가능한 거리라면
            if (candidDist <= unionDist)
            {
                return true;
            }

            // 합성 가능한 거리가 아님
            return false;
        });

        // 상기 조건에 충족되는 유닛이 없으면..
        if (candid == null)
        {
            // 동일 종류의 합성 가능 개체가 없다.
            return null;
        }

        // 합성 가능한 거리에 존재한다.
        return candid;
    }

    public void RequestUnion(BeastSpirit baby, BeastSpirit candid, Vector3 bonePos, bool isMenual, bool spendMeat = true)
    {
        // 합성 결과 체력을 계산.
        // 한 쪽으로 편중되지 않도록 체력 비율을 2로 나눠 평균을 구한다.
        float maxStamina = GameHost.GameDB.GetBeastMaxStamina(baby.ID);
        // This averages the two staminas as a rate of the pre-union grade's max. For example, 40
        // and 80 against a max of 100 give 0.6. The new beast then gets 0.6 of its own max.
        float averHealthRate = ((baby.SelfData.Stamina + candid.SelfData.Stamina) / 2) / maxStamina;

        // 이 코드로 인해 도감에 알려지지 않은 다음 슬롯의 개체가 소환되는 조건 셋을 만들었다.
        bool isOver;
        int unionBabyID = getUnionBabyID(baby.SelfData, candid.SelfData, out isOver);

        // The new beast is created before the two sources are removed. Their positions are read
        // first for the auto-union effect.
        AddNewBeastSpirit(unionBabyID, bonePos, averHealthRate, ePawnState.Lobby_Idle);

        Vector3 pickPos = baby.transform.position;
        Vector3 candidPos = candid.transform.position;

        // 합성 원배경
        RemoveBeastBaby(baby);
        // 합성 대상
        RemoveBeastBaby(candid);

        // 장난감 획득 시도.
        GameHost.TryLootEquipItem(2);
        // 유저의 통계 갱신
        UserProperty.BeastUnionCount.Value++;
        onUnionMic.Say(unionBabyID);

        if (spendMeat == true)
        {
            // The cost is charged by the pre-union grade, the same value IsEnoughMeatUnion checks.
            // The amount floats up from 2.75 units above the result.
            int unionCost = GameHost.GameDB.GetBeastUnionCost(baby.ID);
            UserProperty.Meat.TakeOut(unionCost);
            Vector3 resultPos = bonePos;
            resultPos.y += 2.75f;
            App.Instance.UI.ShowPopMsg(string.Format("-{0}", unionCost.ToString()), 0.6f, GameHost.Bind.MeatColor,
                resultPos, ePopMsgMoveType.Up, 5);
        }
        // Random.Range with ints excludes the maximum, so this plays Lobby_Union2, Lobby_Union3 or
        // Lobby_Union4.
        App.Instance.Sound.Fx.Play(eSFXType.UI, string.Format("Lobby_Union{0}", UnityEngine.Random.Range(2, 5)));

        bool isMutant = unionBabyID % 10 == 1;
        if (isMutant)
        {
            GameHost.UnionMutantFXPool.PopObj(bonePos);
            onMutantMic.Say(unionBabyID);
        }
        else
        {
            GameHost.UnionNormalFXPool.PopObj(bonePos);
        }

        // Only automatic unions draw the effect that links both source positions to the result.
        if (isMenual == false)
        {
            GameHost.UnionAutoFXPool.PopObj(pickPos, candidPos, bonePos);
        }

        if (isOver == true)
        {
            GameHost.UnionOverFXPool.PopObj(bonePos);
            App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_UpgradeBonus");
        }
    }

    public void RemoveBeastBaby(BeastSpirit baby)
    {
        // Removes the spirit from the scene, from Babies and from saved lobby data, then announces
        // the count change. A union does this twice.
        MonoBehaviour.Destroy(baby.gameObject);
        Babies.Remove(baby);
        UserProperty.BeastInLobby.Remove(baby.SelfData);
        onBeastCountChangeMic.Say();
    }

    public void RequestBeastLevelUpEvent(int id)
    {
        // Refreshes the stamina gauge of every spirit with the exact leveled ID before announcing
        // the level-up.
        Babies.ForEach(b =>
        {
            // 도감 레벨업한 영물에 대해 Max스태미나 조절
            if (b.ID == id)
            {
                b.SetStaminaGauge();
            }
        });

        onBeastLevelUpMic.Say(id);
    }

    // 영물 데이터 = 도감
    // 영물 리스트가 변경되면 사용
    public void RequestReloadBeastList()
    {
        LevelBeast.ReloadInfo();
        BookBeast.ReloadInfo();
    }

    public void RequestReloadGoldUI()
    {
        LevelBeast.ReloadInfo();
        LevelBattle.ReloadInfo();
    }

    public void RequestReloadCandyUI()
    {
        LevelCreate.ReloadInfo();
        LevelBattle.ReloadInfo();
        LevelInvent.ReloadInfo();
        EquipMaster.ReloadByCandy();
        ShopGamePart.ReloadInfo();
    }

    // 특정 Role 강조
    public void RequestEquipActiveEmphasis(eBeastRole activeRole)
    {
        bool checkAntiFx = false;

        // 슬롯 체크부분
        // 스폰 데이터 가져옴 전부
        Dictionary<int, UIBeastLaneSlot>.ValueCollection valueCol = GameHost.Bind.Lobby.LaneSlots.Values;
        // Only assigned slots are checked, and each beast's role is looked up in BeastDic.
        foreach (UIBeastLaneSlot spawnSlot in valueCol)
        {
            // 데이터 존재여부 확인 후
            if (spawnSlot.IsAssigned)
            {
                // 슬롯에 존재하는 개체의 ID
                int beastID = spawnSlot.AssignedSpirit.ID;
                // 역할 찾아서
                eBeastRole role = GameHost.GameDB.BeastDic[beastID].Role;

                // 찾으려는 역할이랑 일치하면 강조작동(extra fx animate)
                if (role == activeRole)
                {
                    spawnSlot.RoleEmphasis();
                    checkAntiFx = true;
                }
            }
        }

        // 슬롯 체크가 1순위이고, 장난감이 2순위.
        if (checkAntiFx == false)
        {
            return;
        }

        // 장비장착칸부분
        Dictionary<int, UIEquipSetSlot> dic = EquipMaster.SetSlotDic;
        foreach (var pair in dic)
        {
            if (pair.Value.IsLocked)
            {
                continue;
            }
            EquipData data = EquipMaster.GetItemInSlot(pair.Key);
            if (data == null)
            {
                continue;
            }
            if (data.Role == activeRole)
            {
                pair.Value.RoleEmphasis();
            }
        }
    }

    // 합성결과로 나오는 영물의 종류 선택
    private int getUnionBabyID(BeastData pickData, BeastData candidData, out bool isOver)
    {
        // 합성 전 전 단계 레벨의 조합
        int pickBaseID = pickData.ID / 10 * 10;

        bool pickIsMutant = pickData.ID % 10 == 1;
        bool candidIsMutant = candidData.ID % 10 == 1;
        // A mutant bonus needs both parents to be mutants; only the picked beast's grade sets the
        // result.
        bool willMutant = pickIsMutant && candidIsMutant;

        // 합성 후의 아이디
        int unionResultID = pickBaseID + 10;
        isOver = false;

        /// 돌파구 등장 조건문 시작

        if (UnityEngine.Random.value < GameHost.GameDB.UpgradeChance &&
            unionResultID <= UserProperty.BeastKnownMaxID &&
            IsStageUnionableBeastGrade(unionResultID + 10) == true)
        {
            App.Instance.UI.ShowSplash(App.Instance.Lang.Word(1000002));
            unionResultID += 10;
            isOver = true;
        }

        /// 돌파구 등장 조건문 끝

        /// 돌연변이 등장 조건문 시작

        // 돌연변이가 하나도 없으면 0.0으로 출발, 둘 다 돌연변이이면 0.2으로 출발
        float mutationBonus = willMutant == true ? 0.2f : 0.0f;

        // 합성하는 두 개체 모두 돌연변이면 0.2f 증가
        float totalMutantChance = GameHost.GameDB.GetMutantChance(unionResultID) + mutationBonus;

        // 합성 결과 계산 : _Beast 및 돌연변이 확률 증가
        if (UnityEngine.Random.value < totalMutantChance && unionResultID % 10 == 0)
        {
            unionResultID++;
        }

        /// 돌연변이 등장 조건문 끝

        // 합성 및 확률 계산 후
        // 돌연변이면 1000_00_1 이 합성 결과값인데,
        // 돌연변이일 때 알림
        if (unionResultID % 10 == 1)
        {
            // The alarm shows here, and RequestUnion then broadcasts the mutant separately.
            ShowMutantAlarm(unionResultID);
        }

        return unionResultID;
    }

    // 앱이 정지 상태가 아니라면 3초마다 체력 회복
    private IEnumerator RecoveryBeast()
    {
        while (true)
        {
            // This uses realtime seconds, so recovery ignores Time.timeScale. After each recovery
            // pass, the loop waits frame by frame while the app is paused, and the 3-second wait
            // restarts after unpausing.
            yield return new WaitForSecondsRealtime(3);

            for (int i = 0; i < Babies.Count; i++)
            {
                Babies[i].RecoveryStamina();
            }

            while (App.Instance.IsPaused)
            {
                yield return null;
            }
        }
    }

    public void SetLobbyBeastFullStamina()
    {
        for (int i = 0; i < Babies.Count; i++)
        {
            Babies[i].RecoveryFullStamina();
        }
    }

    public void RequestBeastGetawayFromCreator()
    {
        for (int i = 0; i < Babies.Count; i++)
        {
            Vector3 pos = Babies[i].gameObject.transform.position;

            // Every spirit not outside the creator area is told to leave it.
            if (GameHost.Bind.Lobby.IsOutsideCreator(pos) == false)
            {
                Babies[i].SetCurrentState(ePawnState.Lobby_OutFence);
            }
        }
    }

    public void RequestBeastTouchEnable()
    {
        // Turns each spirit's 2D collider on, so spirits can be touched again.
        Babies.ForEach(b => { b.Coll2D.enabled = true; });
    }

    public void RequestBeastTouchDisable()
    {
        Babies.ForEach(b => { b.Coll2D.enabled = false; });
    }

    public void ShowMutantAlarm(int mutantID)
    {
        string muatantAppearFreeWord = App.Instance.Lang.Word(1000001);
        // ID minus 1 is the normal beast of the same grade. For example, 1000041 is announced with
        // the names of 1000040 and 1000041.
        string beforeName = App.Instance.Lang.Word(mutantID - 1);
        string afterName = App.Instance.Lang.Word(mutantID);
        muatantAppearFreeWord = string.Format(muatantAppearFreeWord, beforeName, afterName);
        App.Instance.UI.ShowSplash(muatantAppearFreeWord);
        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_Mutant");
    }

    public void EnqueueAccountLevelUp(int lv)
    {
        UserProperty.AccountLevelUpQueue.Enqueue(lv);

        ShowAccountLevelUpWindow();
    }

    public void ShowAccountLevelUpWindow()
    {
        // An empty queue hands control to the game service's experience listening instead of
        // showing anything.
        if (UserProperty.AccountLevelUpQueue.Count == 0)
        {
            App.Instance.GameService.ListenToIncreaseEXP();
            return;
        }

        // While the window is open, nothing is dequeued, so the level stays queued. Rewards and
        // the level label are applied only in the callback ShowWindow is given.
        if (!LobbyBind.AccountLevelUp.IsWindowOpen)
        {
            int showLv = UserProperty.AccountLevelUpQueue.Dequeue();
            AccountDB accountDic = GameHost.GameDB.AccountDic[showLv];
            int candy = accountDic.CandyReward;
            int meat = accountDic.MeatReward;
            LobbyBind.AccountLevelUp.ShowWindow(showLv, candy, meat, () =>
            {
                UserProperty.Candy.Value += candy;
                UserProperty.Meat.Value += meat;
                LobbyBind.Level.text = showLv.ToString();
            });
        }
    }

    public void EnqueueNewBeast(int id)
    {
        UserProperty.NewBeastQueue.Enqueue(id);

        ShowNewBeastWindow();
    }

    public void ShowNewBeastWindow()
    {
        if (UserProperty.NewBeastQueue.Count == 0)
        {
            return;
        }

        // This works like the level-up queue: one beast per open window. Its first-union candy is
        // granted in the window callback.
        if (!LobbyBind.NewBeast.IsWindowOpen)
        {
            int id = UserProperty.NewBeastQueue.Dequeue();
            int candy = GameHost.GameDB.BeastDic[id].FirstUnionReward;
            LobbyBind.NewBeast.ShowWindow(id, candy, () =>
            {
                UserProperty.Candy.Value += candy;
            });
        }
    }

    public float GetBeastSize(int id)
    {
        // Normal and mutant IDs of a grade usually share a rate, but 1000030 and 1000031 differ.
        // Unlisted IDs use 0.85. For example, 1000020 gives 7 × 0.85 = 5.95, and 1000031 gives
        // about 7 × 0.643 ≈ 4.5.
        float beastSizeRate = 1.0f;
        if (id == 1000010
            || id == 1000011)
        {
            beastSizeRate = 1.0f;
        }
        else if (id == 1000020
            || id == 1000021)
        {
            beastSizeRate = 0.85f;
        }
        else if (id == 1000030)
        {
            beastSizeRate = 0.7f;
        }
        else if (id == 1000031)
        {
            beastSizeRate = 0.9f / 1.4f;
        }
        else if (id == 1000040
            || id == 1000041)
        {
            beastSizeRate = 0.8f;
        }
        else if (id == 1000050
            || id == 1000051)
        {
            beastSizeRate = 0.875f;
        }
        else if (id == 1000060
            || id == 1000061)
        {
            beastSizeRate = 0.75f;
        }
        else if (id == 1000070
            || id == 1000071)
        {
            beastSizeRate = 0.85f;
        }
        else if (id == 1000080
            || id == 1000081)
        {
            beastSizeRate = 0.8f;
        }
        else if (id == 1000090
            || id == 1000091)
        {
            beastSizeRate = 0.85f;
        }
        else if (id == 1000100
            || id == 1000101)
        {
            beastSizeRate = 0.875f;
        }
        else if (id == 1000110
            || id == 1000111)
        {
            beastSizeRate = 0.9f;
        }
        else if (id == 1000120
            || id == 1000121)
        {
            beastSizeRate = 0.775f;
        }
        else if (id == 1000130
            || id == 1000131)
        {
            beastSizeRate = 0.85f;
        }
        else if (id == 1000140
            || id == 1000141)
        {
            beastSizeRate = 0.9f;
        }
        else if (id == 1000150
            || id == 1000151)
        {
            beastSizeRate = 0.8f;
        }
        else if (id == 1000160
            || id == 1000161)
        {
            beastSizeRate = 0.95f;
        }
        else if (id == 1000170
            || id == 1000171)
        {
            beastSizeRate = 0.9f;
        }
        else if (id == 1000180
            || id == 1000181)
        {
            beastSizeRate = 0.9f;
        }
        else if (id == 1000190
            || id == 1000191)
        {
            beastSizeRate = 0.85f;
        }
        else if (id == 1000200
            || id == 1000201)
        {
            beastSizeRate = 0.85f;
        }
        else
        {
            beastSizeRate = 0.85f;
        }

        // 로비 영물 사이즈 결정(= 상수 * rate)
        return BeastSize * beastSizeRate;
    }

    public void SetSpiritUIAnimationSpeed()
    {
        Babies.ForEach(b =>
        {
            // Each animator gets a speed within ±5% of 1, divided by the time scale, so playback
            // keeps its normal pace. For example, a time scale of 2 with no jitter gives a speed
            // of 0.5.
            b.Animator.speed = (((UnityEngine.Random.value) - 0.5f) * 0.1f + 1) / Time.timeScale;
        });
    }
}
