using UnityEngine;

//! @brief 앱 시작시 자동으로 제거되는 객체 스크립트
public class OnAppStartDestroyGameObject : MonoBehaviour
{
    private void Start()
    {
        for (int num = 0; num < transform.childCount; ++num)
        {
            Transform trans = transform.GetChild(num);
            // Destroy takes effect at frame end, so child indices stay valid while looping.
            GameObject.Destroy(trans.gameObject);
        }

        GameObject.Destroy(gameObject);
    }
}
