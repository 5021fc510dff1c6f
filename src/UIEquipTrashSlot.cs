/*
 * Equipment slot that acts as a trash bin: placing an item here opens a confirmation popup.
 * Confirming throws away whatever sits in this slot. Cancelling or pressing back moves the item
 * back where it came from, or to the first empty inventory slot if that place was this slot or is
 * now taken.
 */
using UnityEngine;

public class UIEquipTrashSlot : UIEquipSlot
{
  App.Localize Lang;

  public UIEquipTrashSlot()
  {
  }

  public override void Initialize(UIEquip master, int slotID)
  {
    base.Initialize(master, slotID);
    this.Lang = App.Instance.Lang;
  }

  public override void SetPlaceEquip(EquipData item)
  {
    // Read before the base call so the cancel action can still find the item's previous slot.
    int beforePlace = item.Place;
    base.SetPlaceEquip(item);
    int level = item.Level;
    string str = EquipMaster.GetItemFullNameSet(item.ID, level);
    string message = string.Format(this.Lang.Word(1901401), (object) str);
    UIWindowInfo trashWindow = new UIWindowInfo();
    trashWindow.Title = this.Lang.Word(1901400);
    trashWindow.Content = message;
    trashWindow.MBActive = false;
    trashWindow.LBActive = true;
    trashWindow.LBttnText = this.Lang.Word(1901402);
    trashWindow.LBttnAction = () =>
    {
      EquipMaster.RequestThrowAwayItem(this.SlotID);
      App.Instance.UI.ShowSplash(this.Lang.Word(1901403));
      App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_EquipTrash");
    };
    trashWindow.RBActive = true;
    trashWindow.RBttnText = this.Lang.Word(12);
    trashWindow.RBttnAction = () =>
    {
      // The item returns to beforePlace unless that is this trash slot or already holds an item.
      if (beforePlace == this.SlotID || EquipMaster.GetItemInSlot(beforePlace) != null)
      {
        int invenSlotId = EquipMaster.GetFirstEmptyInvenSlotID();
        // When the first-empty lookup returns 999, any item there is thrown away first so the swap
        // has a free target.
        if (invenSlotId == 999)
        {
          if (EquipMaster.GetItemInSlot(invenSlotId) != null)
            EquipMaster.RequestThrowAwayItem(invenSlotId);
        }
        EquipMaster.SwapItem(this.SlotID, invenSlotId);
      }
      else
        EquipMaster.SwapItem(this.SlotID, beforePlace);
    };
    // Back behaves exactly like the cancel button.
    trashWindow.BackAction = () => trashWindow.RBttnAction();
    trashWindow.WidthSize = 150;
    trashWindow.HeightSize = 90;
    App.Instance.UI.ShowPopupWindow(trashWindow);
  }

  /// <summary>
  /// Re-enabling with an item still in the slot shows the popup again.
  /// </summary>
  private new void OnEnable()
  {
    EquipData itemInSlot = EquipMaster.GetItemInSlot(this.SlotID);
    if (itemInSlot == null)
      return;
    this.SetPlaceEquip(itemInSlot);
  }
}
