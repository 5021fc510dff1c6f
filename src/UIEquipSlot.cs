/*
 * A base equipment slot that turns pointer events into calls on its UIEquip master, tagged with
 * SlotID: touch down, touch up, drag start, drag position and hold start. Initialize must run
 * first, because it sets the ID and master, prepares dragging, clears the slot and builds the
 * DragLimit clamp. Lock state lives only in Slot.enabled, and every pointer handler except drag
 * and end-drag returns early while locked. A hold in progress blocks a drag from starting.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEquipSlot : UIEventTrigger {
	
	public Button Slot;
	public Image Icon;
	public Text Level;
	public GameObject LockMask;

	/// <summary>
	/// Locking is read back from Slot.enabled, so SetLockSlot and SetUnlockSlot are the only
	/// switches.
	/// </summary>
	public bool IsLocked { get { return !Slot.enabled; } }

	public int SlotID { get; private set; }
	public UIEquip EquipMaster { get; private set; }
	public Vector2 FirstTouchPos { get; private set; }
	public Vector2 DragStartPos { get; private set; }


    public virtual void Initialize(UIEquip master, int slotID)
	{
		SlotID = slotID;
		EquipMaster = master;
		InitializeDrag();
		SetClearEquip();

        Vector4 fenceWall = GameHost.Bind.Lobby.LobbyFence;
        float offsetRight = GameHost.GameScreen.LobbyOffsetRight - 1.1f;
        float offsetTop = GameHost.GameScreen.LobbyWorldOffsetFloorTop - 1.1f;
        float floorTop = fenceWall.z;

        // Packs the clamp as (minX, maxX, minY, maxY) in world units, with the right and top edges
        // pulled in by 1.1. Example: a right offset of 9 clamps x to -7.9..7.9.
        DragLimit = new Vector4(-offsetRight, offsetRight, floorTop, offsetTop);

		IsOverSlot = false;
	}

	/// <summary>
	/// 슬롯의 상태를 잠김으로 지정함.
	/// 하위 클래스에서 확장하려면 base를 호출한 이후 작성해야함.
	/// </summary>
	public virtual void SetLockSlot()
	{
		LockMask.SetActive(true);
        Slot.enabled = false;
	}

    /// <summary>
    /// 하위 클래스에서 확장하려면 base를 호출한 이후 작성해야함.
    /// </summary>
	public virtual void SetUnlockSlot()
	{
		LockMask.SetActive(false);
        Slot.enabled = true;
	}

	public virtual void SetPlaceEquip(EquipData item)
	{
        Icon.gameObject.SetActive(true);
        Icon.sprite = EquipMaster.GetItemIcon(item.ID);
        Icon.color = Color.white;// 내부에서 alpha 값을 계산한다.
        Level.gameObject.SetActive(true);
        Level.text = string.Format("{0}", item.Level);
		Color getColor = Icon.color; getColor.a = 1; Icon.color = getColor;
		Level.color = EquipMaster.GetLevelColor(item.Level);
	}

	public virtual void SetClearEquip()
	{
        Icon.gameObject.SetActive(false);
		Level.gameObject.SetActive(false);
		// Clearing also hides the hold gauge and touch effect, so a slot cleared mid-touch keeps
		// no leftover visuals.
		HoldGauge.gameObject.SetActive(false);
		TouchOverFXObj.SetActive(false);
	}

    public virtual void SetCleanIcon()
    {
        Color getColor = Icon.color; getColor.a = 1; Icon.color = getColor;
        Color getLvColor = Level.color; getLvColor.a = 1; Level.color = getLvColor;
    }

	public virtual void SetPickedEquip()
	{
		HoldGauge.value = 0;
		HoldGauge.gameObject.SetActive(false);
		// Dims the icon to 0.35 and the level to 0.4 while the item is dragged; SetCleanIcon
		// restores both to 1 on pointer up.
		Color getColor = Icon.color; getColor.a = 0.35f; Icon.color = getColor;
		Color getLvColor = Level.color;	getLvColor.a = 0.4f; Level.color = getLvColor;
	}

	public override void OnPointerDownDelegate(UnityEngine.EventSystems.PointerEventData data)
	{
		if(IsLocked) // 슬롯 잠김
		{
			return;
		}

		if(!IsOverSlot)
		{
			IsOverSlot = true; // down 연출
			TouchOverFXObj.SetActive(true);
		}
		FirstTouchPos = data.position;
		EquipMaster.OnTouchDown(SlotID);

        // Hold detection starts only when the icon is showing, which means the slot holds an item.
        if(Icon.gameObject.activeSelf) { // 슬롯에 아이템이 올라가 있을 경우에만.
			StartCheckHold();
		}
	}

	public override void OnPointerEnterDelegate(UnityEngine.EventSystems.PointerEventData data)
	{
		if(IsLocked) // 슬롯 잠김
		{
			return;
		}
		IsOverSlot = true; // any 연출
		TouchOverFXObj.SetActive(true);
	}

	public override void OnPointerExitDelegate(UnityEngine.EventSystems.PointerEventData data)
	{
		if(IsLocked) // 슬롯 잠김
		{
			return;
		}
		IsOverSlot = false;
		TouchOverFXObj.SetActive(false);
	}

	public override void OnPointerUpDelegate(UnityEngine.EventSystems.PointerEventData data)
	{
		if(IsLocked) // 슬롯 잠김
		{
			return;
		}

		IsButtonHold = false;
		SetCleanIcon();
		EquipMaster.OnTouchUp(SlotID);
		TouchOverFXObj.SetActive(false);
		IsOverSlot = false;
	}

	public override void OnPointerBeginDragDelegate(UnityEngine.EventSystems.PointerEventData data)
	{
		if(IsLocked) // 슬롯 잠김
		{
			return;
		}

		// A hold already running keeps the drag from starting, so the master never gets
		// OnStartDrag for that touch.
		if(IsButtonHold) // 꾹 누르고 있었으면 드래그를 허용하지 않는다.
		{
			return;
		}
		DragStartPos = data.position;
		IsOverSlot = false;
		EquipMaster.OnStartDrag(SlotID);
		SetPickedEquip();
	}

	public override void OnPointerDragDelegate(UnityEngine.EventSystems.PointerEventData data)
	{
		// FirstTouchPos eases toward DragStartPos by about 10 × the frame time per frame, for
		// example 16% of the gap at 0.016 s. The dragged object therefore starts at the touch
		// point and settles onto the pointer.
		FirstTouchPos = Vector2.Lerp(FirstTouchPos, DragStartPos, Time.unscaledDeltaTime * 10f);
		Vector2 offset = data.position - DragStartPos;
		Vector2 result = FirstTouchPos + offset;
		Vector3 posWorld = App.Instance.LobbyCamera.ScreenToWorldPoint(result); // world 좌표로 변환 중간점 + 옵셋
        // Clamps y into [DragLimit.z, DragLimit.w] and x into [DragLimit.x, DragLimit.y], keeping
        // the object inside the lobby bounds from Initialize.
        posWorld.y = posWorld.y < DragLimit.z ? DragLimit.z : posWorld.y > DragLimit.w ? DragLimit.w : posWorld.y;
        posWorld.x = posWorld.x < DragLimit.x ? DragLimit.x : posWorld.x > DragLimit.y ? DragLimit.y : posWorld.x;
		posWorld.z = 10f; // Z값으로 상호작용을 할 다른 물리오브젝트 정렬이 나옴.
		EquipMaster.OnDraging(posWorld);
	}

    public override void StartDetectHold()
    {
        // Only the slot still under the touch proceeds; the hold then starts in the base class
        // before the master is told.
        if (!IsOverSlot)
        {
            return; // 다른 슬롯임.
        }
        base.StartDetectHold();

        // 슬롯 꾹 누르고 있음 효과 연출
        EquipMaster.OnStartHold(SlotID);
    }

	/// <summary>
	/// Nothing happens here; the master learns of release through OnTouchUp in OnPointerUpDelegate.
	/// </summary>
	public override void OnPointerEndDragDelegate(UnityEngine.EventSystems.PointerEventData data)
	{
	}
}
