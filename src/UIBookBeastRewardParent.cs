/*
 * Copies Self's anchored position onto Redirect every frame, so Redirect follows it.
 */
using UnityEngine;

public class UIBookBeastRewardParent : MonoBehaviour
{
    public RectTransform Redirect;
    public RectTransform Self;

    private void Update()
    {
        Redirect.anchoredPosition = Self.anchoredPosition;
    }
}
