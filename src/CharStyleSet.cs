using System;
using UnityEngine;

//! @brief 버튼 폰트 정보 
[Serializable]
public struct CharStyleSet
{
    //! @brief 입력 폰트
    public Font Font;
    //! @brief 폰트 스타일
    public FontStyle FontStyle; 
    //! @brief 폰트 기본 크기 
    public int FontSize;
    //! @brief 폰트 보정 크기 (TOADJUSTMENT, US적용)
    public int FontSizeAdj;
    //! @brief Result 폰트 사이즈 (TOADJUSTMENT, RT적용)
    public int ResizeTextMaxSize;
    //! @brief 버튼 높이 보정 (SpriteButton 객체 활용)
    public float BottomSpace;
}
