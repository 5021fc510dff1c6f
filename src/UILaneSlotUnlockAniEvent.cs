/*
 * Hook for the unlock animation's end that unlocks its slot.
 */
using UnityEngine;

public class UILaneSlotUnlockAniEvent : MonoBehaviour
{
  public UIBeastLaneSlot Slot;

  public void UnlockAniFinished()
  {
    Slot.SetUnlockSlot();
  }
}
