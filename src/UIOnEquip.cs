/*
 * Shows lane-slot role colors while this object is active and hides them again when it is
 * disabled.
 */
using UnityEngine;

public class UIOnEquip : MonoBehaviour
{
    private void OnEnable()
    {
        GameHost.LobbyRuler.BattleSlot.SetAllLaneSlotShowRoleColor();
    }

    private void OnDisable()
    {
        GameHost.LobbyRuler.BattleSlot.SetAllLaneSlotHideRoleColor();
    }
}
