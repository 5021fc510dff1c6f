using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Repeats a level-up button while it is held. UIEventTrigger times the press and fills HoldGauge;
/// once the hold starts OnHoldButton clicks LevelUPButton until the pointer is lifted or leaves the
/// button.
/// </summary>
public abstract class UILevelUPButtonEventTrigger : UIEventTrigger
{
    public Button       LevelUPButton;

    /// <summary>
    /// The repeat itself, run while IsButtonHold stays true; each subclass sets its own pace.
    /// </summary>
    public abstract IEnumerator OnHoldButton();

    public override void OnPointerDownDelegate(PointerEventData data)
    {
        base.OnPointerDownDelegate(data);
        StartCheckHold();
    }

    public override void OnPointerUpDelegate(PointerEventData data)
    {
        base.OnPointerUpDelegate(data);
        IsButtonHold = false;
    }

    public override void OnPointerExitDelegate(PointerEventData data)
    {
        base.OnPointerExitDelegate(data);
        IsButtonHold = false;
    }

    /// <summary>
    /// A hold whose time runs out after the pointer has left the button does not repeat.
    /// </summary>
    public override void StartDetectHold()
    {
        if (IsOverSlot)
        {
            base.StartDetectHold();
            StartCoroutine(OnHoldButton());
        }
    }
}
