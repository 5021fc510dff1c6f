using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the stage-button and bottom-panel references; Start does nothing with them.
/// </summary>
public class FixCanvasScale : MonoBehaviour
{
    // 로비씬에서만 적용되는 스테이지 버튼 위치 바인딩(16 : 10 이상으로 확장되는 폰을 하단에 고정시킴)
    public List<RectTransform> stageButtonsGroup;
    public RectTransform BottomPanelTransform;

    private void Start()
    {
    }
}
