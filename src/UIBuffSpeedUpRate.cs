/*
 * Shows the speed-up multiplier as "x" plus the given text, using the child Text found on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBuffSpeedUpRate : MonoBehaviour
{
    Text text;

    void Awake()
    {
        text = gameObject.GetComponentInChildren<Text>();
    }

    public void SetSpeedText(string speedVal)
    {
        text.text = "x" + speedVal;
    }
}
