using System.Collections;
using UnityEngine;

//! @brief 트룹 공격 패턴 기능 제공 인터페이스
public interface ITroopAttack 
{
    /// <summary>
    /// Returns an IEnumerator so an attack can span frames as a coroutine.
    /// </summary>
    IEnumerator ExecuteAttack();
}
