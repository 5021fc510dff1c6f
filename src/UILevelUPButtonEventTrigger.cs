using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Repeats a level-up button while it is held. The EventTrigger beside it reports the press;
/// HoldGauge fills while the press is timed, and once the hold starts OnHoldButton clicks
/// LevelUPButton until the pointer is lifted or leaves the button.
/// </summary>
public class UILevelUPButtonEventTrigger : MonoBehaviour
{
    /// <summary>
    /// Real seconds the button has to stay pressed before the repeat starts.
    /// </summary>
    const float HOLD_TIME = 0.5f;

    /// <summary>
    /// The gauge shows only after this many real seconds, so a plain tap never flashes it.
    /// </summary>
    const float HOLD_GAUGE_DELAY = 0.1f;

    /// <summary>
    /// Real seconds between the clicks of the default repeat.
    /// </summary>
    const float REPEAT_INTERVAL = 0.1f;

    public Button       LevelUPButton;
    public Slider       HoldGauge;

    // Raised on every press and release, so the coroutines of an earlier press stop on their next
    // step and two repeats never run at once.
    private int         holdID;

    /// <summary>
    /// True from the start of the repeat until the pointer is lifted or leaves the button.
    /// </summary>
    public bool         IsButtonHold    { get; private set; }

    #region Unity

    protected void Awake()
    {
        EventTrigger trigger = GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = gameObject.AddComponent<EventTrigger>();
        }

        addEntry(trigger, EventTriggerType.PointerDown, StartCheckHold);
        addEntry(trigger, EventTriggerType.PointerUp, stopHold);
        addEntry(trigger, EventTriggerType.PointerExit, stopHold);

        setHoldGauge(0f, false);
    }

    /// <summary>
    /// Hiding the button stops its coroutines without a pointer up, so the hold ends here.
    /// </summary>
    protected void OnDisable()
    {
        stopHold();
    }

    #endregion Unity

    #region public :

    /// <summary>
    /// The repeat itself, run while IsButtonHold stays true. Subclasses set their own pace; a
    /// disabled button is skipped but the loop keeps running.
    /// </summary>
    public virtual IEnumerator OnHoldButton()
    {
        while (IsButtonHold)
        {
            if (LevelUPButton.enabled)
            {
                LevelUPButton.onClick.Invoke();
            }
            yield return new WaitForSecondsRealtime(REPEAT_INTERVAL);
        }
    }

    #endregion public :

    #region protected :

    /// <summary>
    /// Times a new press; the repeat starts after HOLD_TIME unless the press ends first.
    /// </summary>
    protected void StartCheckHold()
    {
        holdID++;
        IsButtonHold = false;
        StartCoroutine(checkHold(holdID));
    }

    #endregion protected :

    #region private :

    private void addEntry(EventTrigger trigger, EventTriggerType eventID, System.Action handler)
    {
        var entry = new EventTrigger.Entry() { eventID = eventID };
        entry.callback.AddListener((data) => handler());
        trigger.triggers.Add(entry);
    }

    private IEnumerator checkHold(int checkID)
    {
        float elapsedTime = 0f;

        while (elapsedTime < HOLD_TIME)
        {
            yield return null;
            if (checkID != holdID)
            {
                yield break;
            }

            elapsedTime += Time.unscaledDeltaTime;
            if (elapsedTime >= HOLD_GAUGE_DELAY)
            {
                setHoldGauge((elapsedTime - HOLD_GAUGE_DELAY) / (HOLD_TIME - HOLD_GAUGE_DELAY), true);
            }
        }

        setHoldGauge(0f, false);
        IsButtonHold = true;

        // The subclass loop is stepped from here, so a loop left waiting by an earlier press stops
        // as soon as a newer press or a release changes holdID.
        IEnumerator repeat = OnHoldButton();
        while (checkID == holdID && repeat.MoveNext())
        {
            yield return repeat.Current;
        }
    }

    private void stopHold()
    {
        holdID++;
        IsButtonHold = false;
        setHoldGauge(0f, false);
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

    #endregion private :
}
