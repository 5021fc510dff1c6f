/*
 * Drives one lobby lane slot that holds a beast: it shows the beast icon, stamina gauge, role
 * color and lock sticker, and turns pointer input into entry, eject and swap requests. Pointer
 * down on an occupied slot starts a coroutine that drags a faded copy of the icon while the touch
 * is held. Pointer up away from the slot hands the slot to the lane's CheckSlotTouchEndState,
 * which either swaps with the slot now under the pointer or ejects the beast. Initiailize must run
 * first because it caches the lane that EjectBeast and EntryBeast call.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIBeastLaneSlot : UIEventTrigger
{
  public Button Slot;
  public Image ScreenMask;
  public Transform BeastParent;
  public Slider StaminaGauge;
  public GameObject AlertMask;
  public Animator LockSticker;
  public Text LockStickerText;
  public GameObject ActiveFXObj;
  public Slider BeastEnterIndicator;
  public Image BeastRole;
  public FXDeactiveSelf RoleEmphasisFX;
  public Image StaminaGaugeImg;
  public Color FullStaminaColor;
  public Color MidStamiaColor;
  public Color LowStaminaColor;
  public Image BeastIconRenderer;
  public GameObject BeastIconEdge;
  /// <summary>
  /// Index into UserProperty.BeastSlots and GameDB.LaneSlotUnlockStageDic; set only by Initiailize.
  /// </summary>
  int slotID;
  const float iconScale = 0.4f;
  /// <summary>
  /// Set by UILane.CheckSlotActive when this is the only occupied slot; it blocks a forced eject.
  /// </summary>
  bool isLastSlot;
  bool isRemainESCBeast;
  /// <summary>
  /// True from pointer down until pointer up; dragFakeBeast follows the pointer only while this
  /// stays true.
  /// </summary>
  bool isTouchDownSlot;
  UILane BattleSlot;

  /// <summary>
  /// The setter tints ScreenMask with the button's normal or disabled color so the mask matches the
  /// state; every pointer handler returns early while this is false.
  /// </summary>
  public bool IsEnable
  {
    get { return Slot.enabled; }
    set
    {
      Slot.enabled = value;
      if (value)
        ScreenMask.color = Slot.colors.normalColor;
      else
        ScreenMask.color = Slot.colors.disabledColor;
    }
  }

  /// <summary>
  /// Write-only; unlike ReloadBeastStamina it leaves the gauge color unchanged.
  /// </summary>
  public float BeastStaminaGauge
  {
    set { StaminaGauge.value = value; }
  }

  public int SlotID
  {
    get { return slotID; }
  }

  public bool IsAssigned
  {
    get { return AssignedSpirit != null; }
  }

  public BeastSpirit AssignedSpirit { get; set; }

  public GameObject BeastIconObj
  {
    get { return BeastIconRenderer.gameObject; }
  }

  /// <summary>
  /// Hides every per-beast visual so the slot starts empty, then caches the lane from the lobby
  /// ruler.
  /// </summary>
  public void Initiailize(int id)
  {
    this.slotID = id;
    this.AlertMask.SetActive(false);
    StaminaGauge.gameObject.SetActive(false);
    BeastEnterIndicator.gameObject.SetActive(false);
    BeastIconEdge.SetActive(false);
    BeastIconObj.SetActive(false);
    ActiveFXObj.SetActive(false);
    TouchOverFXObj.SetActive(false);
    HideBeastRoleColor();
    BattleSlot = GameHost.LobbyRuler.BattleSlot;
  }

  /// <summary>
  /// Ignored while the slot is disabled or while the ruler reports a beast click in progress; for
  /// an occupied slot the drag preview runs until OnPointerUpDelegate clears isTouchDownSlot.
  /// </summary>
  public override void OnPointerDownDelegate(PointerEventData data)
  {
    if (!IsEnable)
      return;
    if (GameHost.LobbyRuler.IsOnClickBeast)
      return;
    isTouchDownSlot = true;
    if (IsOverSlot == false)
    {
      IsOverSlot = true;
      TouchOverFXObj.SetActive(true);
    }
    if(AssignedSpirit != null)
    {
      StartCoroutine(dragFakeBeast());
    }
  }

  public override void OnPointerUpDelegate(PointerEventData data)
  {
    if (!IsEnable)
      return;
    if (AssignedSpirit == null)
    {
    }
    else if (IsOverSlot)
    {
      // Released over the same slot the touch began on, so nothing moves; only the hover FX is
      // hidden.
      TouchOverFXObj.SetActive(false);
    }
    else
    {
      // Released away from this slot: the lane swaps with whichever slot reports the pointer over
      // it, or ejects this beast if no slot does.
      GameHost.LobbyRuler.BattleSlot.CheckSlotTouchEndState(this);
    }
    // Clearing this ends the drag coroutine on its next frame.
    isTouchDownSlot = false;
    IsOverSlot = false;
  }

  /// <summary>
  /// Hover state set here is what UILane.IsTouchEndOverSlot reads to find the drop target.
  /// </summary>
  public override void OnPointerEnterDelegate(PointerEventData data)
  {
    if (!IsEnable)
      return;
    IsOverSlot = true;
    TouchOverFXObj.SetActive(true);
  }

  public override void OnPointerExitDelegate(PointerEventData data)
  {
    if (!IsEnable)
      return;
    IsOverSlot = false;
    TouchOverFXObj.SetActive(false);
  }

  /// <summary>
  /// isAlterEntry is true when another beast replaces this one. A forced eject of the only occupied
  /// slot just shows AlertMask, so at least one beast stays in the lane. Otherwise the beast is
  /// queued before DeleteAssign clears AssignedSpirit, which SetBeastESCReady reads.
  /// CheckSlotActive then runs after the clear so the last-slot flag reflects the remaining beasts.
  /// </summary>
  public void EjectBeast(bool isAlterEntry)
  {
    // 강제 종료인데 마지막 슬롯일 경우
    if (!isAlterEntry && isLastSlot)
    {
      AlertMask.SetActive(true);
      return;
    }

    BeastStaminaGauge = 0.0f;
    BattleSlot.SetBeastESCReady(slotID, AssignedSpirit);
    DeleteAssign();
    BattleSlot.CheckSlotActive();
    App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_BeastEjectSlot");
    DeleteIcon();
  }

  /// <summary>
  /// Any current occupant is ejected as an alternate entry, bypassing the last-slot guard, before
  /// the lane assigns the picked beast and refreshes the last-slot flags.
  /// </summary>
  public void EntryBeast(BeastSpirit pickedBeast)
  {
    IsOverSlot = false;
    TouchOverFXObj.SetActive(false);
    App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_BeastSlotDrop");
    if (IsAssigned)
    {
      EjectBeast(isAlterEntry: true);
    }
    BattleSlot.SetBeastSlotIconMode(slotID, pickedBeast, false, false);
    BattleSlot.CheckSlotActive();
    StartCoroutine(ActionIndicatorEntry());
  }

  /// <summary>
  /// UILaneSlotUnlockAniEvent.UnlockAniFinished is what later calls SetUnlockSlot.
  /// </summary>
  public void SetUnlockFXStart()
  {
    LockSticker.enabled = true;
  }

  public void SetUnlockSlot()
  {
    LockSticker.gameObject.SetActive(false);
    Slot.enabled = true;
  }

  /// <summary>
  /// Disables the button, freezes the sticker animator and labels the sticker with the unlock
  /// stage; a slotID missing from LaneSlotUnlockStageDic throws KeyNotFoundException.
  /// </summary>
  public void SetLockSlot()
  {
    Slot.enabled = false;
    LockSticker.enabled = false;
    LockSticker.gameObject.SetActive(true);
    int stage = GameHost.GameDB.LaneSlotUnlockStageDic[slotID];
    LockStickerText.text = string.Format("{0}", stage);
  }

  public void SetNoLastSlot()
  {
    isLastSlot = false;
  }

  public void SetLastSlot()
  {
    isLastSlot = true;
  }

  /// <summary>
  /// CreateIcon's visuals are undone in two halves, by DeleteIcon and DeleteAssign, so clearing a
  /// slot needs both calls.
  /// </summary>
  public void CreateIcon(BeastSpirit spirit)
  {
    int id = spirit.SelfData.ID;
    var sp = App.Instance.BeastElements.GetLobbyBeastIconSprite(id);
    BeastIconRenderer.sprite = sp;
    BeastIconObj.SetActive(true);
    BeastIconEdge.SetActive(true);
    ActiveFXObj.SetActive(true);
    StaminaGauge.gameObject.SetActive(true);
  }

  public void DeleteIcon()
  {
    BeastIconRenderer.sprite = null;
    BeastIconObj.SetActive(false);
    BeastIconEdge.SetActive(false);
  }

  public void DeleteAssign()
  {
    AssignedSpirit = null;
    ActiveFXObj.SetActive(false);
    StaminaGauge.gameObject.SetActive(false);
  }

  /// <summary>
  /// Stamina comes from UserProperty.BeastSlots by slot ID, not from AssignedSpirit, and the ratio
  /// is read back from the slider. Above 0.95 uses the full color, below 0.15 the low color,
  /// anything else the mid color. With a maximum of 200, a stamina of 30 gives 0.15 (mid), while 29
  /// gives 0.145 (low).
  /// </summary>
  public void ReloadBeastStamina()
  {
    BeastData slot = UserProperty.BeastSlots[SlotID];
    float maxStamina = GameHost.GameDB.GetBeastMaxStamina(slot.ID);
    StaminaGauge.value = slot.Stamina / maxStamina;
    if (StaminaGauge.value > 0.95f)
      StaminaGaugeImg.color = FullStaminaColor;
    else if (StaminaGauge.value < 0.15f)
      StaminaGaugeImg.color = LowStaminaColor;
    else
      StaminaGaugeImg.color = MidStamiaColor;
  }

  /// <summary>
  /// Empty slots keep the role marker hidden.
  /// </summary>
  public void ShowBeastRoleColor()
  {
    if (IsAssigned)
      BeastRole.gameObject.SetActive(true);
    else
      BeastRole.gameObject.SetActive(false);
  }

  public void HideBeastRoleColor()
  {
    BeastRole.gameObject.SetActive(false);
  }

  /// <summary>
  /// The particle start color takes the role color that UILane.SetBeastSlotIconMode set.
  /// </summary>
  public void RoleEmphasis()
  {
    var main = RoleEmphasisFX.FX.main;
    main.startColor = BeastRole.color;
    RoleEmphasisFX.Play();
  }

  /// <summary>
  /// Sweeps the indicator from 0 to 1 and back down, twice, switching fillOrigin at each end. At
  /// speed 4.5 on unscaled time each half takes about 0.22 s, plus a 0.1 s hold at the top, so the
  /// whole run lasts roughly 1.1 s. Paused frames are waited out, and the indicator is hidden at
  /// the end.
  /// </summary>
  IEnumerator ActionIndicatorEntry()
  {
    float speed = 4.5f;
    float gauge = 0f;
    bool reverse = true;
    var fillImage = BeastEnterIndicator.fillRect.GetComponent<Image>();
    fillImage.fillOrigin = 1;
    BeastEnterIndicator.value = gauge;
    BeastEnterIndicator.gameObject.SetActive(true);
    int repeatCount = 0;
    while (repeatCount < 2)
    {
      yield return null;
      BeastEnterIndicator.value = gauge;
      if (reverse)
      {
        gauge += Time.unscaledDeltaTime * speed;
        if (gauge >= 1f)
        {
          yield return new WaitForSecondsRealtime(0.1f);
          reverse = false;
          fillImage.fillOrigin = 0;
        }
      }
      else
      {
        gauge -= Time.unscaledDeltaTime * speed;
        if (gauge <= 0f)
        {
          reverse = true;
          fillImage.fillOrigin = 1;
          ++repeatCount;
        }
      }
      while (App.Instance.IsPaused)
        yield return null;
    }
    BeastEnterIndicator.gameObject.SetActive(false);
  }

  /// <summary>
  /// Clones the icon as a faded preview at 1.2x scale under this slot. Each frame while the touch
  /// is held it moves to the pointer's world position. The clone is destroyed once the touch ends.
  /// </summary>
  IEnumerator dragFakeBeast()
  {
    GameObject ejectDragBeast = Instantiate(BeastIconObj) as GameObject;
    ejectDragBeast.transform.position = BeastParent.transform.position;
    ejectDragBeast.transform.SetParent(transform);
    Image dragBeastSp = ejectDragBeast.GetComponent<Image>();
    dragBeastSp.color = new Color(0.8f,0.8f,0.8f,0.66f);
    ejectDragBeast.transform.localScale = Vector3.one * 1.2f;
    float yLimit = GameHost.Bind.Lobby.SpiritIconRenderLimitY;
    GameHost.Bind.RequestNoTouchGuide(UINoneTouchGuide.Requestor.SpiritIcon);
    Camera lobbyCamera = App.Instance.LobbyCamera;
    while (isTouchDownSlot)
    {
      Vector2 touchPos = Input.mousePosition;
      Vector3 worldPos = lobbyCamera.ScreenToWorldPoint(touchPos);
      // The converted point carries the camera's depth, so it is flattened onto z = 0.
      worldPos.z = 0f;
      // Caps y at the lobby's SpiritIconRenderLimitY.
      worldPos.y = (worldPos.y >= yLimit) ? yLimit : worldPos.y;
      ejectDragBeast.transform.position = worldPos;
      yield return null;
    }
    if (ejectDragBeast != null)
    {
      Destroy(ejectDragBeast);
      ejectDragBeast = null;
    }
  }

}
