using UnityEngine;

/// <summary>
/// Fits its RectTransform to the screen's safe area, so UI under it stays clear of notches and
/// rounded corners.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class SetUIBoundsForNotch : MonoBehaviour
{
    /// <summary>
    /// Anchors the rect to the safe area as a fraction of the screen and clears the offsets, so the
    /// rect covers exactly that area.
    /// </summary>
    public void SetUISafeArea()
    {
        var rectTransform = GetComponent<RectTransform>();
        Rect safeArea = Screen.safeArea;
        float width = Screen.width;
        float height = Screen.height;

        rectTransform.anchorMin = new Vector2(safeArea.x / width, safeArea.y / height);
        rectTransform.anchorMax = new Vector2((safeArea.x + safeArea.width) / width,
            (safeArea.y + safeArea.height) / height);
        rectTransform.offsetMin = Vector2.zero;
        rectTransform.offsetMax = Vector2.zero;
    }
}
