/*
 * Runs the lobby equipment screen. It clones the inventory and set slots from samples, shows each
 * item of UserProperty.EquipList in the slot whose ID equals the item's Place, and moves items
 * between slots by touch drag and drop. Cooking combines the two microwave items into a new item
 * held at place 800. Looting fills the first free inventory slot or falls back to the emergency
 * slot. Initialize must run before the touch handlers, since it creates the slots and the drag
 * icon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 로비에서 특성으로 사용하는 장비 관련 기능을 구현한 클래스
public class UIEquip {
    // 0 : 없음, 1~20 : 인벤, 101~110 : 특성, 801, 802 : 전자레인지, 999 : 응급실
    public List<int> AllSlotIDList = null;
    public Dictionary<int,UIEquipSetSlot> SetSlotDic = null;
    public Dictionary<int,UIEquipInventorySlot> InvenSlotDic = null;

    App.Localize Lang = null;

    const int maxInvenID = 20;
        
    public UIEquip()
    {
        // Trash, microwave and emergency IDs are listed first, and Initialize appends the set and
        // inventory IDs, so GetCurrentTouchOverSlot checks these fixed slots first.
        List<int> allIDs = new List<int>();
        allIDs.Add(444);
        allIDs.Add(801);
        allIDs.Add(802);
        allIDs.Add(999);

        AllSlotIDList = allIDs;
        SetSlotDic = new Dictionary<int,UIEquipSetSlot>();
        InvenSlotDic = new Dictionary<int, UIEquipInventorySlot>();
    }

    /// <summary>
    /// Static channels: the cook mic says after a cooked item is prepared, the loot mic after an
    /// item is looted.
    /// </summary>
    static private Broadcaster.MIC onEquipCookMic = new Broadcaster.MIC();         
    static public Broadcaster OnEquipCookBroadcaster {
        get { return onEquipCookMic.Broadcaster; }
    }
    static private Broadcaster.MIC onEquipLootMic = new Broadcaster.MIC();         
    static public Broadcaster OnEquipLootBroadcaster {
        get { return onEquipLootMic.Broadcaster; }
    }

    public UIEquipMicrowaveSlot[] MicrowaveSlots {
        get { return GameHost.Bind.Lobby.EquipMicrowaveSlots; }
    }

    public UIEquipMicrowaveButton MicrowaveButton {
        get { return GameHost.Bind.Lobby.EquipMicrowaveButton; }
    }

    public UIEquipEmergencySlot EmergencySlot {
        get { return GameHost.Bind.Lobby.EquipEmergencySlot; }
    }

    public UIEquipTrashSlot TrashSlot {
        get { return GameHost.Bind.Lobby.EquipTrashSlot; }
    }

    public Dictionary<eBeastRole, Color> RoleColor
    {
        get { return GameHost.Bind.Lobby.RoleColorDic; }
    }

    public enum eTouchState {
        NoEvent, BeginTouch, Drag, HoldTouch
    }

    // 장비창에서 아이템을 놓고 있는 동안 아이콘 표시 및 슬롯 찾기용
    public class DragItem {
        public int StartSlot;
        public GameObject ItemObj;
        public Image Icon;
    }
    public DragItem CurrentPickItem { get; private set; }

    // 현재 대기 중인 마우스 이벤트를 판단용. BeginTouch : 누르고 있음
    public eTouchState TouchState { get; set; }



    // ......................................................................
    // 로비 장비창에 관련한 기능을 담당
    // ......................................................................
    public void Initialize()
    {
        Lang = App.Instance.Lang;
        SubScene_Lobby lobby = GameHost.Bind.Lobby;
        // .............. 슬롯 준비
        // 응급, 폐기, 전자레인지
        EmergencySlot.Initialize(this, 999);
        TrashSlot.Initialize(this, 444);
        MicrowaveSlots[0].Initialize(this, 801);
        MicrowaveSlots[1].Initialize(this, 802);
        MicrowaveButton.Initialize(this);

        // 특성 착용 슬롯
        long clearStage = UserProperty.MaxClearStage.Value;
        UIEquipSetSlot sampleSlot = lobby.EquipSetSlotSample;
        bool needReadyBroadcast = false;
        // Ten set slots, 101 to 110, are cloned from the sample; each one unlocks once the max
        // cleared stage reaches its unlock stage from the database.
        for (int i = 101; i < 111; i++) {
            GameObject slotObj = GameObjectCreator.MakeBro(sampleSlot.gameObject);
            UIEquipSetSlot slot = slotObj.GetComponent<UIEquipSetSlot>();
            slot.Initialize(this, i);
            if (clearStage >= GameHost.GameDB.SetSlotUnlockStageDic[i]) {
                slot.SetUnlockSlot();
            }
            else {
                slot.SetLockSlot();
                needReadyBroadcast = true;
            }
            SetSlotDic.Add(i, slot);
            AllSlotIDList.Add(i);
        }
        // 슬롯 준비 끝. 샘플은 지워
        sampleSlot.gameObject.SetActive(false);

        // 스테이지 클리어 소식 방송 필요.
        if (needReadyBroadcast) {
            // This subscription is added only if some slot starts locked; each broadcast rechecks
            // every set slot.
            GameHost.OnUpdateMaxClearStageBroadcaster.Subscribe(delegate() {
                long maxClearStage = UserProperty.MaxClearStage.Value;
                foreach(var a in SetSlotDic) {
                    if (maxClearStage >= GameHost.GameDB.SetSlotUnlockStageDic[a.Key]) {
                        a.Value.SetUnlockSlot();
                    }
                }
            });
        }
    
        // 인벤토리 슬롯
        UIEquipInventorySlot invenSlotSample = GameHost.Bind.Lobby.EquipInvenSlotSample;
        for (int i = 1; i <= maxInvenID; i++) {
            GameObject slotObj = GameObjectCreator.MakeBro(invenSlotSample.gameObject);
            UIEquipInventorySlot slot = slotObj.GetComponent<UIEquipInventorySlot>();
            slot.Initialize(this, i);
            // Slots up to the user's unlocked count are usable; the rest are locked, and
            // SetReadyUnlockableInven marks them later.
            if (i <= UserProperty.EquipUnlockInvenSlotCount.Value) {
                slot.SetUnlockSlot();
            }
            else {
                slot.SetLockSlot();
            }
            InvenSlotDic.Add(i, slot);
            AllSlotIDList.Add(i);
        }
        // 슬롯 준비 끝. 샘플은 지워
        invenSlotSample.gameObject.SetActive(false);

        ReloadInfo();

        // 터치 핸들링 준비
        TouchState = eTouchState.NoEvent;
        CurrentPickItem = new DragItem() {
            Icon = lobby.EquipFakePickItem,
            ItemObj = lobby.EquipFakePickItem.gameObject
        };
        // One shared lobby image serves as the drag icon for every drag and stays hidden until
        // OnStartDrag.
        CurrentPickItem.ItemObj.SetActive(false);
    }

    // 정보 새로고침
    // 해금/사용 여부, 아이템 상태들을 조정
    public void ReloadInfo()
    {
        // checkSlot records each place already shown, so when two items claim one place only the
        // first in the list is displayed.
        Dictionary<int, int> checkSlot = new Dictionary<int,int>();
        UserProperty.EquipList.ForEach(delegate(EquipData e) {
            // 중복은 무시
            if (checkSlot.ContainsKey(e.Place)) { }
            // 800은 제조중인 코드라 무시
            else if(e.Place == 800 || e.Place == 444) { }
            // 일반 슬롯은 체크 후 추가하고 슬롯 설정
            else {
                checkSlot.Add(e.Place, e.ID);
                UIEquipSlot slot = GetSlot(e.Place);
                slot.SetPlaceEquip(e);
            }
        });

        ReloadByCandy();

    }

    public void ReloadByCandy()
    {
        MicrowaveButton.ReloadInfo();
        SetReadyUnlockableInven();
    }

    public void RequestStartCook()
    {
        UserProperty.SetStartCoolTime(eCoolTime.EquipCook);
        MicrowaveButton.ReloadInfo();

        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_EquipStartCook");
    }

    /// <summary>
    /// Combines the items in slots 801 and 802, which must both be filled. With the same ID, the
    /// levels are summed (3 and 4 give 7), capped at the max level. With the same type and role,
    /// the higher item gains one level. Otherwise a random different item is drawn and its level is
    /// rolled. The result is added at place 800, both inputs are discarded, the cook count rises
    /// and cook subscribers are told.
    /// </summary>
    public void RequestPrepareCookedItem()
    {
        EquipData itemA = GetItemInSlot(801);
        EquipData itemB = GetItemInSlot(802);
        EquipData cookItem = null;
        int maxLevel = GameHost.GameDB.EquipItemMaxLevel;
        // 같은거면 레벨업 시키자
        if (itemA.ID == itemB.ID) {
            int newLv = itemA.Level + itemB.Level;
            newLv = Mathf.Min(maxLevel, newLv);
            cookItem = new EquipData(itemA.ID, newLv, 800);
        }
        // 같은 특성이라면 레벨업 시킨다.
        else if (EquipData.GetType(itemA.ID) == EquipData.GetType(itemB.ID) && itemA.Role == itemB.Role) {
            EquipData highLvItem = EquipData.GetBetterItem(itemA, itemB);
            int newLv = highLvItem.Level + 1;
            newLv = Mathf.Min(maxLevel, newLv);
            cookItem = new EquipData(highLvItem.ID, newLv, 800);
        }
        else {
            // 2. 지급할 아이템부터 선택
            int outputID = selectRandomEquipItem(itemA.ID, itemB.ID);
            int outputGrade = EquipData.GetGrade(outputID);
            // 3. 레벨은 재료 보고 선택
            EquipData baseItem = EquipData.GetBetterItem(itemA, itemB);
            // With base grade 3 at level 4 and output grade 1, diff is -2, so the cap is 4 + 10 =
            // 14. A higher output grade caps at 1, an equal grade at the base level, and the cap
            // is clamped to 1..max before rolling.
            int gradeDiff = outputGrade - baseItem.Grade;
            int newMaxLv = 0;
            // 가 상급이 나오면, 가장 낮은 레벨
            if (gradeDiff > 0) {
                newMaxLv = 1;
            }
            // 나 등급 높으면 5배
            else if (gradeDiff < 0) {
                newMaxLv = baseItem.Level + Mathf.Abs(gradeDiff * 5);
            }
            // 다 같으면 그대로
            else {
                newMaxLv = baseItem.Level;
            }
            newMaxLv = Mathf.Min(maxLevel, newMaxLv);
            newMaxLv = Mathf.Max(1, newMaxLv);

            int newLv = UnityEngine.Random.Range(1, newMaxLv + 1);
            cookItem = new EquipData(outputID, newLv, 800);
        }

        // The inputs are removed only after the result is built, since the calculation reads them.
        RequestThrowAwayItem(801);
        RequestThrowAwayItem(802);
        UserProperty.EquipList.Add(cookItem);

        UserProperty.EquipCookCount.Value += 1;

        onEquipCookMic.Say();
    }


    public void LootEquipItem(int itemID)
    {
        // An itemID of zero or less means a random lootable item.
        itemID = itemID <= 0 ? selectRandomEquipItem() : itemID;

        // 999 means no unlocked inventory slot is free: a notice shows, the loot goes to the
        // emergency slot, and any item already there is discarded.
        int lootSlot = GetFirstEmptyInvenSlotID();
        EquipData item = new EquipData(itemID, 1, lootSlot);
        if (lootSlot == 999) {
            App.Instance.UI.ShowSplash(Lang.Word(190_19_10));
            EquipData emergencyItem = GetItemInSlot(999);
            if(emergencyItem != null) {
                RequestThrowAwayItem(999);
            }
        }

        if (lootSlot == 999) {
            EmergencySlot.SetMarkActive();
        }
        else {
            InvenSlotDic[lootSlot].SetMarkActive();
        }

        UserProperty.EquipList.Add(item);

        UserProperty.EquipLootCount.Value += 1;

        // Only the list changed above, so ReloadInfo is what places the new item into its slot.
        ReloadInfo();
        
        onEquipLootMic.Say();
    }

    public string GetItemFullNameSet(int itemID, int itemLevel)
    {
        string fullSetSample = Lang.Word(190_0_03);
        // The level colour becomes an RGBA hex string, formatted together with the item name and
        // level into the localized pattern.
        string colorHTML = ColorUtility.ToHtmlStringRGBA(GetLevelColor(itemLevel));
        return string.Format(fullSetSample, colorHTML, Lang.Word(itemID), itemLevel);
    }

    /// <summary>
    /// Moves a cooked item into the first free inventory slot; when the inventory is full it only
    /// shows a notice and leaves the item where it is.
    /// </summary>
    public void PickOutCookedItem(EquipData cookedItem)
    {
        if(cookedItem == null) {
            return;
        }

        // 인벤토리 체크
        int lootSlot = GetFirstEmptyInvenSlotID();
        if (lootSlot == 999) {
            // 가득차있다.
            App.Instance.UI.ShowSplash(Lang.Word(190_1_30));
            return;
        }

        MoveItem(cookedItem, lootSlot);
        InvenSlotDic[lootSlot].SetMarkActive();

        string fullSet = GetItemFullNameSet(cookedItem.ID, cookedItem.Level);
        string splashFormat = Lang.Word(190_1_13);
        splashFormat = string.Format(splashFormat, fullSet);
        App.Instance.UI.ShowSplash(splashFormat);
    }

    // 아이템 이동 처리
    public void MoveItem(EquipData item, int targetSlot)
    {
        // The display is set before the item's Place changes; landing in an inventory slot also
        // clears that slot's new mark and plays a sound.
        GetSlot(targetSlot).SetPlaceEquip(item);
        item.Place = targetSlot;

        if (InvenSlotDic.ContainsKey(targetSlot)) {
            InvenSlotDic[targetSlot].SetMarkDeactive();
            App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_EquipInvenDrop");
        }
    }

    // 장착 슬롯을 바꿔줌
    public void SwapItem(int slotA, int slotB)
    {
        // Exchanges the contents of two slots and clears a slot whose partner was empty. When an
        // item lands in a set slot, the ruler is asked to emphasise that item's role, once per
        // distinct role, and a drop sound plays.
        EquipData itemA = GetItemInSlot(slotA);
        EquipData itemB = GetItemInSlot(slotB);
        bool beEmphasisB = false;
        bool beEmphasisA = false;

        if(itemA != null) {
            MoveItem(itemA, slotB);
            beEmphasisB = SetSlotDic.ContainsKey(slotB);
        }
        else {
            // B만 옮기면 끝
            GetSlot(slotB).SetClearEquip();
        }

        if(itemB != null) {
            MoveItem(itemB, slotA);
            beEmphasisA = SetSlotDic.ContainsKey(slotA);
        }
        else {
            // A에 남아있을 A 클리어
            GetSlot(slotA).SetClearEquip();
        }

        if (beEmphasisB) {
            GameHost.LobbyRuler.RequestEquipActiveEmphasis(itemA.Role);
        }
        if (beEmphasisA && itemA.Role != itemB.Role) {
            GameHost.LobbyRuler.RequestEquipActiveEmphasis(itemB.Role);
        }
        if (beEmphasisB || beEmphasisA) {
            App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_EquipSlotDrop");
        }
    }

    // 파기
    public void RequestThrowAwayItem(int slotID)
    {
        // 인벤토리 삭제
        EquipData item = GetItemInSlot(slotID);
        // Deletes the item at this place from the user's list and clears the slot display.
        UserProperty.EquipList.Remove(item);
        UIEquipSlot slot = GetSlot(slotID);
        slot.SetClearEquip();
    }

    // 하나 테이크 하고, 나머지는 해놓는다.
    public void SetReadyUnlockableInven()
    {
        // The first locked inventory slot is marked ready to unlock and refreshed, and every later
        // one waits its turn; with 8 unlocked, slot 9 is ready and 10-20 wait.
        bool take = true;
        for (int i = 1; i < InvenSlotDic.Count + 1; i++) {
            if (i <= UserProperty.EquipUnlockInvenSlotCount.Value) {
                continue;
            }
            if (take == true) {
                take = false;
                // 대기중인 슬롯이 있다면 표시.
                InvenSlotDic[i].SetReadyForUnlock();
                InvenSlotDic[i].ReloadInfo();
            }
            else {
                InvenSlotDic[i].SetNotMyTurnUnlock();
            }
        }
    }

    /// <summary>
    /// Returns the first item whose Place equals the slot ID, or null.
    /// </summary>
    public EquipData GetItemInSlot(int slotID)
    {
        return UserProperty.EquipList.Find(delegate(EquipData e) {
            if (e.Place == slotID) return true;
            return false;
        });
    }

    public Sprite GetItemIcon(int itemID)
    {
        return App.Instance.UIElements.EquipIconDic[itemID];
    }

    /// <summary>
    /// Levels map onto the gradient at 1% per level, so level 50 reads its midpoint and level 100
    /// its end.
    /// </summary>
    public Color GetLevelColor(int lv)
    {
        Gradient c = GameHost.Bind.Lobby.EquipLevelColors;
        float normal = (lv * 0.01f);
        return c.Evaluate(normal);
    }


    // 터치 처리 핸들 
    public void OnTouchDown(int slotID)
    {
        TouchState = eTouchState.BeginTouch;
    }


    /// <summary>
    /// A hold during a drag is ignored; otherwise it shows the item's info at the slot and returns
    /// the touch state to NoEvent.
    /// </summary>
    public void OnStartHold(int slotID)
    {
        if (TouchState == eTouchState.Drag) {
            return;
        }

        TouchState = eTouchState.HoldTouch;
        UIEquipSlot equipSlot = GetSlot(slotID);
        Vector3 pos = equipSlot.transform.position;
        EquipData item = GetItemInSlot(slotID);

        GameHost.Bind.Lobby.EquipItemInfo.ShowItemInfo(pos, item.ID, item.Level);
        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_EquipShowInfo");

        TouchState = eTouchState.NoEvent;
    }

    public void OnStartDrag(int slotID)
    {
        // A drag starts only from a slot holding an item; it stops the touch guide and shows this
        // item on the shared icon.
        EquipData item = GetItemInSlot(slotID);
        if(item == null) {
            return;
        }

        // 여기도 중지
        GameHost.Bind.RequestNoTouchGuide(UINoneTouchGuide.Requestor.Equip);
        TouchState = eTouchState.Drag;
        CurrentPickItem.StartSlot = slotID;
        CurrentPickItem.Icon.sprite = GetItemIcon(item.ID);
        CurrentPickItem.ItemObj.SetActive(true);
        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_EquipPick");
    }

    public void OnDraging(Vector3 UISpacePos)
    {
        UISpacePos.y += 0.75f;
        CurrentPickItem.ItemObj.transform.position = UISpacePos;
    }

    public void OnTouchUp(int slotID)
    {
        
        // 드래그 중이면, 이동시키자
        if(TouchState == eTouchState.Drag) {
            CurrentPickItem.ItemObj.SetActive(false);
            // 0 means no unlocked slot is under the pointer; dropping there or back on the start
            // slot leaves the item where it was.
            int targetSlot = GetCurrentTouchOverSlot();
            if(targetSlot == 0 || CurrentPickItem.StartSlot == targetSlot) {
                return;
            }

            SwapItem(CurrentPickItem.StartSlot, targetSlot);
        }

        TouchState = eTouchState.NoEvent;
    }


    /// <summary>
    /// Returns the first unlocked slot ID, in AllSlotIDList order, that the pointer is over, or 0,
    /// the int default from Find, when none is.
    /// </summary>
    int GetCurrentTouchOverSlot()
    {
        return AllSlotIDList.Find(delegate(int s) {
            if(GetSlot(s).IsLocked) {
                return false;
            }
            if(GetSlot(s).IsOverSlot) {
                return true;
            }
            return false;
        });
    }

    /// <summary>
    /// Maps a slot ID to its UI slot by range, and returns null for IDs outside every range.
    /// </summary>
    UIEquipSlot GetSlot(int slotID)
    {
        UIEquipSlot slot = null;
        if (1 <= slotID && slotID <= maxInvenID) {
            slot = InvenSlotDic[slotID];
        }
        else if(101 <= slotID && slotID <= 112) {
            slot = SetSlotDic[slotID];
        }
        else if(slotID == 801) {
            slot = MicrowaveSlots[0];
        }
        else if(slotID == 802) {
            slot = MicrowaveSlots[1];
        }
        else if(slotID == 444) {
            slot = TrashSlot;
        }
        else if(slotID == 999) {
            slot = EmergencySlot;
        }


        if(null != slot) {
            return slot;
        }
        return null;
    }


    /// <summary>
    /// Sorts the items placed at or below the unlocked count and returns the first gap in 1, 2,
    /// 3..., so places 1, 2, 4 give 3. With no gap it returns the next number, or 999 when that
    /// number exceeds the unlocked count or its slot is locked.
    /// </summary>
    public int GetFirstEmptyInvenSlotID()
    {
        int maxInvenID = UserProperty.EquipUnlockInvenSlotCount.Value;
        List<EquipData> items = UserProperty.EquipList.FindAll(delegate(EquipData i) {
            if (i.Place <= maxInvenID) { return true; }
            return false;
        });

        items.Sort(delegate(EquipData i1, EquipData i2) {
            return i1.Place.CompareTo(i2.Place);
        });

        int searchCount = 0;
        for (int i = 0; i < items.Count; ++i) {
            searchCount++;
            if (items[i].Place != searchCount) {
                return searchCount;
            }
        }

        // 차있지 않으면 남은 칸 번호에서 찾는다.
        // 안붙은거니까, 1붙여서 찾는다.
        searchCount++;
        if (searchCount <= maxInvenID) {
            UIEquipSlot slot = GetSlot(searchCount);
            if (slot.IsLocked) {
                return 999; // 응급실 슬롯은 999번
            }
        }
        else {
            return 999;
        }

        return searchCount;
    }
    
    // ......................................................................
    // 테이블 기능 ---
    // ......................................................................

    // 아이템 1종 선정 (재료들을 제외하고 추출)
    int selectRandomEquipItem(int exceptA = -1, int exceptB = -1)
    {
        // Draws one item weighted by drop chance, skipping the two given IDs and items whose
        // lootable stage is above the max cleared stage. With chances 10 and 30, a roll of 25
        // picks the second item, since 25 exceeds 10 but not 40.
        long maxStage = UserProperty.MaxClearStage.Value;
        Dictionary<int, EquipItemDB> equipItemDic = GameHost.GameDB.EquipItemDic;
        List<int> itemSamples = new List<int>();
        foreach (var item in equipItemDic) {
            // 재료 2종 제외선택
            if (item.Key == exceptA || item.Key == exceptB) {
                continue;
            }
            if (item.Value.LootableStage > maxStage) {
                continue;
            }

            itemSamples.Add(item.Key);
        }

        // The generator is reseeded from the current UTC ticks before each draw.
        UnityEngine.Random.InitState((int)System.DateTime.UtcNow.Ticks);

        float chanceSum = GameHost.GameDB.GetChanceSumEquipItem(itemSamples);
        float randomValue = UnityEngine.Random.value * chanceSum;
        int chanceValue = 0;
        // 하나 뽑힘
        for (int i = 0; i < itemSamples.Count; i++) {
            int id = itemSamples[i];
            chanceValue += Mathf.RoundToInt(equipItemDic[id].DropChance);
            if (randomValue <= chanceValue) {
                return id;
            }
        }
        return -1;
    }
}
