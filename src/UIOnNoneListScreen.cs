/*
 * Puts the lane slots into their enabled state while this object is active and into their disabled
 * state when it is turned off.
 */
using UnityEngine;

public class UIOnNoneListScreen : MonoBehaviour
{
    private void OnEnable()
    {
        GameHost.LobbyRuler.BattleSlot.SetAllLaneSlotEnableState();
    }

    private void OnDisable()
    {
        GameHost.LobbyRuler.BattleSlot.SetAllLaneSlotDisableState();
    }
}
