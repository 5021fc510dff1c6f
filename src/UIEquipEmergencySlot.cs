/*
 * Emergency slot that is visible only while it holds an item. Placing an item shows it, clearing
 * hides it and its alert mark, and a press clears the mark after the base press handling.
 */
using UnityEngine;
using UnityEngine.EventSystems;

// 로비 장비창 응급실 슬롯 관련 기능을 구현한 클래스
public class UIEquipEmergencySlot : UIEquipSlot
{
    public GameObject AlertMark = null;

    public override void SetPlaceEquip(EquipData item)
    {
        base.gameObject.SetActive(true);
        base.SetPlaceEquip(item);
    }

    public override void SetClearEquip()
    {
        base.SetClearEquip();
        SetMarkDeactive();

        // 장비를 비웠으면 숨기자
        base.gameObject.SetActive(false);
    }
    
    public override void OnPointerDownDelegate(PointerEventData data)
    {
        base.OnPointerDownDelegate(data);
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
