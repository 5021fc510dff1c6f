/*
 * Coordinates the lobby's lane slots and the queue of beasts leaving them. Assignments, swaps and
 * drops go through SetBeastSlotIconMode, which parks the beast's object, hidden, under the slot.
 * Ejected beasts go into UserProperty.BeastEscQueue with a pooled icon tracked in entryDic. One
 * queue coroutine returns a beast to the lobby every 4 s of unscaled time, then hides the panel
 * once the queue is empty. Initialize must run first to set up the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class UILane
{
  UILaneESCPool pool;
  /// <summary>
  /// Maps each queued beast's data to its pooled icon; Add throws if the same BeastData is queued
  /// twice.
  /// </summary>
  Dictionary<BeastData, UILaneESCElement> entryDic = new Dictionary<BeastData, UILaneESCElement>();

  private LobbyRuler Ruler
  {
    get { return GameHost.LobbyRuler; }
  }

  public void Initialize()
  {
    GameHost.Bind.Lobby.BeastESCAnim.Play("Hide");
    pool = GameHost.Bind.Lobby.BeastESCPool;
    pool.Initialize();
  }

  /// <summary>
  /// isSwap skips both the removal from BeastInLobby and the entry announcement, while isInitialize
  /// skips only the removal. GridY is fixed at 9 and GridX is random from 0 to 9, since the int
  /// overload of Random.Range excludes its upper bound.
  /// </summary>
  public void SetBeastSlotIconMode(int slotID, BeastSpirit spirit, bool isSwap = false, bool isInitialize = false)
  {
    UIBeastLaneSlot slot = GameHost.Bind.Lobby.LaneSlots[slotID];
    slot.AssignedSpirit = spirit;
    int beastID = spirit.SelfData.ID;
    eBeastRole role = GameHost.GameDB.BeastDic[beastID].Role;
    slot.BeastRole.color = GameHost.Bind.Lobby.RoleColorDic[role];
    Transform slotParent = slot.BeastParent;
    spirit.transform.SetParent(slotParent);
    spirit.gameObject.SetActive(false);
    BeastData data = spirit.SelfData;
    slot.CreateIcon(spirit);
    data.GridX = UnityEngine.Random.Range(0, 10);
    data.GridY = 9;
    if (!isSwap && !isInitialize)
    {
      UserProperty.BeastInLobby.Remove(data);
    }
    if (!isSwap)
    {
      Ruler.RequestSlotEntrySay(new SlotEntryInfo() { SlotID = slotID, EntryBeastData = data });
    }
    GameHost.ReloadBattleBeastStamina();
  }

  /// <summary>
  /// Only the call that brings the queue length to 1 starts CheckBeastESCQueue, so a single
  /// coroutine drains the queue while later ejects just append to it.
  /// </summary>
  public void SetBeastESCReady(int slotID, BeastSpirit baby)
  {
    UserProperty.BeastEscQueue.Enqueue(baby.SelfData);
    var element = pool.Pop(baby.SelfData.ID);
    entryDic.Add(baby.SelfData, element);
    if(UserProperty.BeastEscQueue.Count == 1)
    {
      Observable.FromMicroCoroutine(CheckBeastESCQueue).Subscribe();
    }
    Ruler.RequestSlotEjectSay(new SlotEjectInfo() { SlotID = slotID });
  }

  /// <summary>
  /// Reverses SetBeastSlotIconMode: reparents the beast to the lobby, restores size, collider and
  /// idle state, and re-adds its data to BeastInLobby.
  /// </summary>
  public void SetBeastReturnLobby(BeastSpirit baby)
  {
    baby.ResetSortLayer();
    baby.Coll2D.enabled = true;
    baby.transform.localPosition = (Vector2.down * 0.5f);
    baby.transform.SetParent(GameHost.Bind.Lobby.BeastParent.transform);
    float size = GameHost.LobbyRuler.GetBeastSize(baby.SelfData.ID);
    baby.SetBeastSize(size);
    baby.gameObject.SetActive(true);
    baby.SetCurrentState(ePawnState.Lobby_Idle);
    UserProperty.BeastInLobby.Add(baby.SelfData);
  }

  public void CheckSlotTouchEndState(UIBeastLaneSlot touchDownSlot)
  {
    UIBeastLaneSlot touchUpSlot;
    bool bSlotChange = IsTouchEndOverSlot(out touchUpSlot);
    if (bSlotChange)
      SwapSlotBeast(touchDownSlot, touchUpSlot);
    else
      touchDownSlot.EjectBeast(isAlterEntry: false);
  }

  /// <summary>
  /// Both slots are cleared before reassigning, so either side may be empty. Because isSwap is
  /// true, neither beast passes through the lobby list or the entry announcement; one swap
  /// announcement is sent instead.
  /// </summary>
  public void SwapSlotBeast(UIBeastLaneSlot aSlot, UIBeastLaneSlot bSlot)
  {
    int aSlotId = aSlot.SlotID;
    int bSlotId = bSlot.SlotID;
    BeastSpirit aSpirit = aSlot.AssignedSpirit;
    BeastSpirit bSpirit = bSlot.AssignedSpirit;
    aSlot.DeleteAssign();
    aSlot.DeleteIcon();
    bSlot.DeleteAssign();
    bSlot.DeleteIcon();
    if (bSpirit != null)
      SetBeastSlotIconMode(aSlotId, bSpirit, isSwap: true);
    if (aSpirit != null)
      SetBeastSlotIconMode(bSlotId, aSpirit, isSwap: true);
    CheckSlotActive();
    Ruler.RequestSlotSwapSay(new SlotSwapInfo() { SlotID_A = aSlotId, SlotID_B = bSlotId });
    GameHost.ReloadBattleBeastStamina();
  }

  /// <summary>
  /// A beast dragged from the lobby enters the slot under the pointer; otherwise it drops back onto
  /// the lobby and, if unlocked, goes to RequestMenualUnion.
  /// </summary>
  public void CheckBeastDropAction(BeastSpirit spirit)
  {
    UIBeastLaneSlot dropSlot;
    bool bSucceedDrop = IsTouchEndOverSlot(out dropSlot);
    if (bSucceedDrop)
      dropSlot.EntryBeast(spirit);
    else
    {
      spirit.DropOnLobby();
      if (spirit.SelfData.IsLock == false)
      {
        Ruler.RequestMenualUnion(spirit);
      }
    }
  }

  /// <summary>
  /// Exactly one occupied slot gets the last-slot flag; with zero, or with two or more, every
  /// slot's flag is cleared.
  /// </summary>
  public void CheckSlotActive()
  {
    var bindSlots = GameHost.Bind.Lobby.LaneSlots.Values;
    List<UIBeastLaneSlot> activeSlots = new List<UIBeastLaneSlot>();
    foreach (var slot in bindSlots)
    {
      if (slot.IsAssigned)
        activeSlots.Add(slot);
    }
    int cntActiveSlot = activeSlots.Count;
    if (cntActiveSlot == 1)
      activeSlots[0].SetLastSlot();
    else
      foreach (var slot in bindSlots)
        slot.SetNoLastSlot();
  }

  /// <summary>
  /// Returns the first slot in LaneSlots iteration order whose IsOverSlot is set.
  /// </summary>
  bool IsTouchEndOverSlot(out UIBeastLaneSlot touchUpSlot)
  {
    var bindSlots = GameHost.Bind.Lobby.LaneSlots.Values;
    foreach (var slot in bindSlots)
    {
      if (slot.IsOverSlot)
      {
        touchUpSlot = slot; 
        return true;
      }
    }
    touchUpSlot = null;
    return false;
  }

  /// <summary>
  /// Animator speed 1/timeScale offsets game time scaling on the Show and Hide clips. The timer
  /// resets after each return, so three queued beasts come back at about 4, 8 and 12 s, and paused
  /// frames add no time.
  /// </summary>
  IEnumerator CheckBeastESCQueue()
  {
    var uiAni = GameHost.Bind.Lobby.BeastESCAnim;
    if (uiAni.hasBoundPlayables)
    {
      uiAni.speed = (1.0f / Time.timeScale);
      uiAni.Play("Show");
    }
    float timer = 0.0f;
    while (UserProperty.BeastEscQueue.Count > 0)
    {
      yield return null;
      timer += Time.unscaledDeltaTime;
      if(timer >= 4.0f)
      {
        timer = 0f;
        BeastData comebackBeast = UserProperty.BeastEscQueue.Dequeue();
        pool.Push(entryDic[comebackBeast]);
        entryDic.Remove(comebackBeast);
        // The live spirit is matched by Serial among the ruler's Babies.
        BeastSpirit baby = Ruler.Babies.Find(b => b.SelfData.Serial == comebackBeast.Serial);
        SetBeastReturnLobby(baby);
      }
      while (App.Instance.IsPaused)
        yield return null;
    }
    if (uiAni.hasBoundPlayables)
    {
      uiAni.speed = (1.0f / Time.timeScale);
      uiAni.Play("Hide");
    }
  }

  /// <summary>
  /// Enables each slot whose unlock stage is at or below MaxClearStage; slots not yet reached are
  /// left as they are rather than disabled.
  /// </summary>
  public void SetAllLaneSlotEnableState()
  {
    if (Ruler.IsInitialized == false)
      return;
    var dbSlotStageDic = GameHost.Bind.Lobby.LaneSlots;
    long clearStage = UserProperty.MaxClearStage.Value;
    foreach (var p in dbSlotStageDic)
    {
      if (clearStage >= GameHost.GameDB.LaneSlotUnlockStageDic[p.Key])
        p.Value.IsEnable = true;
    }
  }

  /// <summary>
  /// This method and the two role-color methods below do nothing until the ruler is initialized.
  /// </summary>
  public void SetAllLaneSlotDisableState()
  {
    if (Ruler.IsInitialized == false)
      return;
    var slots = GameHost.Bind.Lobby.LaneSlots.Values;
    foreach (var s in slots)
      s.IsEnable = false;
  }

  public void SetAllLaneSlotShowRoleColor()
  {
    if (Ruler.IsInitialized == false)
      return;
    var slots = GameHost.Bind.Lobby.LaneSlots.Values;
    foreach (var s in slots)
      s.ShowBeastRoleColor();
  }

  public void SetAllLaneSlotHideRoleColor()
  {
    if (Ruler.IsInitialized == false)
      return;
    var slots = GameHost.Bind.Lobby.LaneSlots.Values;
    foreach (var s in slots)
      s.HideBeastRoleColor();
  }

}
