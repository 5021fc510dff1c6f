/*
 * In the editor scene view, draws a magenta vertical line from y 20 to 50 at each skill try spot's
 * X, once GameHost is initialized and spots exist.
 */
using UnityEngine;

//! @brief 디버그 테스트용으로 키보드 유저 입력 값 받는 스크립트 객체
public class TEMP_KeyboardInput : MonoBehaviour
{

    private void Update()
    {
    }

    private void OnDrawGizmos()
    {
        if (GameHost.IsInitialized == false)
            return;

        if (GameHost.SkillTrySpotGenerator.SkillTrySpotInfos.Count == 0)
            return;

        Gizmos.color = Color.magenta;
        foreach (var info in GameHost.SkillTrySpotGenerator.SkillTrySpotInfos)
        {
            Gizmos.DrawLine(new Vector3(info.SpotPosX, 20), new Vector3(info.SpotPosX, 50));
        }
    }
}
