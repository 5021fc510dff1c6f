/*
 * Base for the lobby and battle sub-scenes: holds their canvas, guide object and notch bounds.
 * SetUIRatio applies the phone's match value to every active CanvasScaler except the loading
 * curtain's.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubScene : MonoBehaviour
{
    public Canvas Canvas;
    public RectTransform CanvasRect;
    public GameObject NoUseAreaGuideObj;

    public SetUIBoundsForNotch UIBounds;

    public void SetUIRatio()
    {
        float ratio = PhoneInfo.ScreenMatchValue;
        var infos = Object.FindObjectsOfType<CanvasScaler>();
        for (int i = 0; i < infos.Length; ++i)
        {
            // Leaving the loading curtain's scaler out keeps its own width/height matching.
            if (infos[i] == App.Instance.LoadingCurtainCanvasScaler)
                continue;
            infos[i].matchWidthOrHeight = ratio;
        }
    }
}
