using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Base of the touchable lobby parts (lane slots, equipment slots, the beast creator). It hooks the
/// pointer events of this object's EventTrigger to the virtual *Delegate methods, keeps the
/// touch-over state, and tells a hold from a tap by filling HoldGauge while the pointer stays down.
/// Drag events reach the delegates only after a subclass has called InitializeDrag.
/// </summary>
public class UIEventTrigger : MonoBehaviour
{
    /// <summary>
    /// Real seconds the pointer has to stay down before a hold starts.
    /// </summary>
    const float HOLD_TIME = 0.5f;

    /// <summary>
    /// The gauge shows only after this many real seconds, so a plain tap never flashes it.
    /// </summary>
    const float HOLD_GAUGE_DELAY = 0.1f;

    public GameObject   TouchOverFXObj;
    public Slider       HoldGauge;

    private bool        isPointerHooked;
    private bool        isDragHooked;
    private bool        isPointerDown;
    private bool        isCheckingHold;
    // Raised on every start and cancel, so a hold check that was overtaken stops on its next frame.
    private int         holdCheckID;

    /// <summary>
    /// Laid out as x = min X, y = max X, z = min Y, w = max Y, in world units.
    /// </summary>
    public Vector4      DragLimit       { get; set; }
    public bool         IsOverSlot      { get; set; }

    /// <summary>
    /// Turns true when a hold starts; a new press clears it, and subclasses clear it on pointer up.
    /// </summary>
    public bool         IsButtonHold    { get; set; }

    #region Unity

    protected void Awake()
    {
        hookPointerEvents();
    }

    /// <summary>
    /// A touch cut off by the object being hidden never sends its pointer up, so the touch state
    /// is cleared when it shows again.
    /// </summary>
    protected void OnEnable()
    {
        isPointerDown = false;
        IsButtonHold = false;
        cancelCheckHold();
        setTouchOver(false);
    }

    #endregion Unity

    #region Delegates

    public virtual void OnPointerDownDelegate(PointerEventData data)
    {
        setTouchOver(true);
    }

    public virtual void OnPointerUpDelegate(PointerEventData data)
    {
        setTouchOver(false);
    }

    public virtual void OnPointerEnterDelegate(PointerEventData data)
    {
        setTouchOver(true);
    }

    public virtual void OnPointerExitDelegate(PointerEventData data)
    {
        setTouchOver(false);
    }

    public virtual void OnPointerBeginDragDelegate(PointerEventData data)
    {
        setTouchOver(false);
    }

    /// <summary>
    /// Subclasses move the object themselves; by default a drag only keeps it inside DragLimit.
    /// </summary>
    public virtual void OnPointerDragDelegate(PointerEventData data)
    {
        Vector3 pos = transform.position;
        pos.x = Mathf.Clamp(pos.x, DragLimit.x, DragLimit.y);
        pos.y = Mathf.Clamp(pos.y, DragLimit.z, DragLimit.w);
        transform.position = pos;
    }

    public virtual void OnPointerEndDragDelegate(PointerEventData data)
    {
        setTouchOver(false);
    }

    /// <summary>
    /// Called when the pointer has stayed down for HOLD_TIME. Subclasses extend it after calling
    /// base.
    /// </summary>
    public virtual void StartDetectHold()
    {
        IsButtonHold = true;
    }

    #endregion Delegates

    #region protected :

    /// <summary>
    /// Hooks the drag events and lifts the drag limits; subclasses set their own DragLimit after
    /// this.
    /// </summary>
    protected void InitializeDrag()
    {
        DragLimit = new Vector4(float.MinValue, float.MaxValue, float.MinValue, float.MaxValue);

        if (isDragHooked)
        {
            return;
        }
        isDragHooked = true;

        addEntry(EventTriggerType.BeginDrag, onBeginDrag);
        addEntry(EventTriggerType.Drag, OnPointerDragDelegate);
        addEntry(EventTriggerType.EndDrag, OnPointerEndDragDelegate);
    }

    /// <summary>
    /// Starts timing a hold for the press in progress. Pointer up and the start of a drag cancel
    /// it; otherwise StartDetectHold follows after HOLD_TIME.
    /// </summary>
    protected void StartCheckHold()
    {
        IsButtonHold = false;
        holdCheckID++;
        isCheckingHold = true;
        StartCoroutine(checkHold(holdCheckID));
    }

    #endregion protected :

    #region private :

    private void hookPointerEvents()
    {
        if (isPointerHooked)
        {
            return;
        }
        isPointerHooked = true;

        addEntry(EventTriggerType.PointerDown, onPointerDown);
        addEntry(EventTriggerType.PointerUp, onPointerUp);
        addEntry(EventTriggerType.PointerEnter, OnPointerEnterDelegate);
        addEntry(EventTriggerType.PointerExit, OnPointerExitDelegate);
    }

    private void addEntry(EventTriggerType eventID, System.Action<PointerEventData> handler)
    {
        EventTrigger trigger = GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = gameObject.AddComponent<EventTrigger>();
        }

        var entry = new EventTrigger.Entry() { eventID = eventID };
        entry.callback.AddListener((data) => handler((PointerEventData)data));
        trigger.triggers.Add(entry);
    }

    private void onPointerDown(PointerEventData data)
    {
        isPointerDown = true;
        OnPointerDownDelegate(data);
    }

    private void onPointerUp(PointerEventData data)
    {
        isPointerDown = false;
        cancelCheckHold();
        OnPointerUpDelegate(data);
    }

    private void onBeginDrag(PointerEventData data)
    {
        cancelCheckHold();
        OnPointerBeginDragDelegate(data);
    }

    private IEnumerator checkHold(int checkID)
    {
        float elapsedTime = 0f;
        setHoldGauge(0f, false);

        while (elapsedTime < HOLD_TIME)
        {
            yield return null;
            if (checkID != holdCheckID || !isPointerDown)
            {
                yield break;
            }

            elapsedTime += Time.unscaledDeltaTime;
            if (elapsedTime >= HOLD_GAUGE_DELAY)
            {
                setHoldGauge((elapsedTime - HOLD_GAUGE_DELAY) / (HOLD_TIME - HOLD_GAUGE_DELAY), true);
            }
        }

        isCheckingHold = false;
        setHoldGauge(0f, false);
        StartDetectHold();
    }

    private void cancelCheckHold()
    {
        holdCheckID++;
        if (isCheckingHold)
        {
            isCheckingHold = false;
            setHoldGauge(0f, false);
        }
    }

    private void setHoldGauge(float value, bool isShow)
    {
        if (HoldGauge == null)
        {
            return;
        }
        HoldGauge.value = value;
        HoldGauge.gameObject.SetActive(isShow);
    }

    private void setTouchOver(bool isOver)
    {
        IsOverSlot = isOver;
        if (TouchOverFXObj != null)
        {
            TouchOverFXObj.SetActive(isOver);
        }
    }

    #endregion private :
}
