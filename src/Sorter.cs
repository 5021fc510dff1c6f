//! @brief sort 기능 제공 클래스
using UnityEngine;

public class Sorter
{
    //! @brief 객체 배열 내부 위치의 객체들 무작위 바꾸기
    //! @param container : 정렬시킬 객체
    public static T[] RandomSort<T>(T[] container) where T : class
    {
        for (int num = 0; num < container.Length; ++num)
        {
            // Swaps each slot with any index, itself included; shuffles in place and returns the
            // same array.
            int randomPos = Random.Range(0, container.Length);
            T exchanger = container[num];
            container[num] = container[randomPos];
            container[randomPos] = exchanger;
        }

        return container;
    }
}
