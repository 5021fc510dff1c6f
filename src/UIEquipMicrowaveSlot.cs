/*
 * Adds no members; it behaves exactly like UIEquipSlot.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEquipMicrowaveSlot : UIEquipSlot {
}
