//! @brief 객체 생성시 정보 넘기기 위해 사용하는 객체
using UnityEngine;

/// <summary>
/// Values are implicit: Beast is 0, Wreck is 1.
/// </summary>
public enum InstaniateType
{
    Beast,
    Wreck,
}
