/*
 * A set slot that shows, while locked, the stage number its SlotID needs from
 * SetSlotUnlockStageDic. When an item is placed, the slot stores its role colour so RoleEmphasis
 * can tint and play the effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEquipSetSlot : UIEquipSlot {     

	public Text UnlockLimitText;

	public Color RoleColor { get; set; }

	public FXDeactiveSelf ActiveFX;

    public override void SetLockSlot()
	{
		base.SetLockSlot();

        int stageCondition = GameHost.GameDB.SetSlotUnlockStageDic[SlotID];
        UnlockLimitText.text = string.Format("{0}", stageCondition);
	}

	public override void SetUnlockSlot()
	{
		base.SetUnlockSlot();
	}

	public override void SetPlaceEquip(EquipData item)
	{
		base.SetPlaceEquip(item);

		RoleColor = GameHost.Bind.Lobby.RoleColorDic[item.Role];
        
	}

	public void RoleEmphasis()
	{
		// The particle main module writes through to the system, so setting startColor here
		// recolours ActiveFX before it plays.
		var main = ActiveFX.FX.main;
		main.startColor = RoleColor;
		ActiveFX.Play();
	}

	public override void SetClearEquip ()
	{
		base.SetClearEquip ();
	}
}
