using UnityEngine;

// 클래스 이름과 일치해야함. 이름 변경 X

//! @brief 지원 박스 아이템 기능 인터페이스
public interface ISupplyBoxItem
{
    /// <summary>
    /// Item data arrives here; ExecuteItem takes no parameters of its own.
    /// </summary>
    void Initialize(SupplyBoxItemInfo _itemInfo);
    void ExecuteItem();
}
