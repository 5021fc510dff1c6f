/*
 * Only on Wide18_9 screens, scales the orthographic size and raises the camera by the size change
 * so the view's bottom edge stays put, then rebuilds the battle space.
 */
using UnityEngine;

/// <summary>
/// 카메라 사이즈를 18:9 (Wide18_9)기기에 맞게 조정해주는 클래스.
/// </summary>
public class BattleCameraSizeInitializer : MonoBehaviour {
    // 화면 비율에 따라 카메라 사이즈와 시점을 이동시킴
    public void Initialize() {
        if (PhoneInfo.ScreenType != eScreenType.Wide18_9) {
            return;
        }

        Camera mainCamera = gameObject.GetComponent<Camera>();

        const float Ideal_Scale = 0.5625f;
        float curScale = PhoneInfo.ScreenRatio;
        // E.g. ScreenRatio 0.5 gives ratio 1.125, so size 10 becomes 11.25 and y rises by 1.25.
        float ratio = Ideal_Scale / curScale;

        float prevSize = mainCamera.orthographicSize;
        float curSize = prevSize * ratio;
        float diffVal = curSize - prevSize;

        mainCamera.orthographicSize = curSize;
        Vector3 pos = mainCamera.transform.position;
        pos.y += diffVal;
        mainCamera.transform.position = pos;

        GameHost.GameScreen.InitializeBattleSpace();
    }
}
