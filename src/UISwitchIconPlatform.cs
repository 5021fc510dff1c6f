using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UISwitchIconPlatform : MonoBehaviour
{
    public float AdjustSizeAndroid = 1.0f;
    public float AdjustSizeiOS = 1.0f;

    public Sprite Android;
    public Sprite iOS;

    private void Start()
    {
        var image = GetComponent<Image>();
        if (Application.platform == RuntimePlatform.Android)
            image.sprite = Android;
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
            image.sprite = iOS;
        else//에디터
            image.sprite = Android;
        // The native size is scaled by the factor below, and that factor
        // uses only AdjustSizeAndroid on every platform.
        image.SetNativeSize();
        float sizeRate = 1.0f;
        sizeRate = AdjustSizeAndroid;
        RectTransform rt = GetComponent<RectTransform>();
        rt.sizeDelta = rt.sizeDelta * sizeRate;
    }
}
