/*
 * An equipment inventory slot that adds a buyable unlock to the base slot: a cost label, an unlock
 * button tinted by whether the player's Candy covers the cost, and an alert mark. The mark is
 * cleared on touch, on clear and on unlock. SetLockSlot wires the button, and a successful unlock
 * request reopens the slot and then calls EquipMaster.SetReadyUnlockableInven.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEquipInventorySlot : UIEquipSlot {

    public GameObject AlertMark;

	public Button UnlockButton;
	public Image LockImage;
    public Text Cost;
    public Color Purchasable;
    public Color NotAChance;

    /// <summary>
    /// Holds 0 until SetLockSlot reads it from GameDB; ReloadInfo compares Candy against this
    /// value.
    /// </summary>
    int unlockCost;

    #region Initialize

    public override void SetClearEquip()
    {
        base.SetClearEquip();
        SetMarkDeactive();
    }
    public override void SetLockSlot()
	{
        base.SetLockSlot();

        UnlockButton.gameObject.SetActive(true);
        Cost.gameObject.SetActive(true);

        unlockCost = GameHost.GameDB.EquipInventoryUnlockCost;
        Cost.text = "" + unlockCost;

        // The handler acts only when RequestEquipInvenSlotUnlock sets its out flag. It then
        // removes every listener, so a later click on the hidden button does nothing.
        UnlockButton.onClick.AddListener(() => {
            bool isRequested = false;
            UserProperty.RequestEquipInvenSlotUnlock(out isRequested);
            if(isRequested)
            {
                SetUnlockSlot();
                UnlockButton.onClick.RemoveAllListeners();
                EquipMaster.SetReadyUnlockableInven();
                App.Instance.UI.ShowSplash(App.Instance.Lang.Word(1901911));
            }
        });
	}

    public void SetReadyForUnlock()
    {
        Cost.gameObject.SetActive(true);
        ReloadInfo();
    }

    public void ReloadInfo()
    {
        // Example with a cost of 500: 500 Candy enables the button with the Purchasable tint,
        // while 499 disables it and uses NotAChance.
        if(UserProperty.Candy.Value >= unlockCost)
        {
            UnlockButton.enabled = true;
            LockImage.color = Purchasable;
        }
        else
        {
            UnlockButton.enabled = false;
            LockImage.color = NotAChance;
        }
    }

    /// <summary>
    /// The cost is hidden and the button disabled whatever the Candy amount.
    /// </summary>
    public void SetNotMyTurnUnlock()
    {
        Cost.gameObject.SetActive(false);
        UnlockButton.enabled = false;
        LockImage.color = NotAChance;
    }
    #endregion

    public override void OnPointerDownDelegate(UnityEngine.EventSystems.PointerEventData data)
    {
        base.OnPointerDownDelegate(data);
        SetMarkDeactive();
    }

	public override void SetUnlockSlot()
	{
        base.SetUnlockSlot();

        UnlockButton.gameObject.SetActive(false);
        Cost.gameObject.SetActive(false);
        SetMarkDeactive();
	}

    public void SetMarkActive()
    {
        AlertMark.SetActive(true);
    }

    public void SetMarkDeactive()
    {
        AlertMark.SetActive(false);
    }
}
