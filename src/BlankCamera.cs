/*
 * Holds inspector references to a camera, canvas, scaler and top and bottom blank rects.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlankCamera : MonoBehaviour
{
    public Camera Camera;
    public RectTransform CanvasRect;
    public CanvasScaler UIScaler;

    public RectTransform TopBlank;
    public RectTransform BottomBlank;
}
