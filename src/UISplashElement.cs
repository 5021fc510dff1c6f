/*
 * Moves one splash upward to make room for newer ones. Each PushUp raises the target by one
 * 41-unit slot above BaseHeight and starts a single upward coroutine, and a running coroutine
 * follows the new target. OnDisable clears the count, the target and the coroutines, so a pooled
 * element starts fresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class UISplashElement : MonoBehaviour
{
    public RectTransform SelfRect;
    public Text Text;
    public Image Icon;

    public float BaseHeight { get; set; }

    private float targetHeight;

    const float moveUnit = 41;

    private System.Action onEnable = () => { };
    private int pushUpRequestCount = 0;
    private bool isPushing;

    public void PushUp()
    {
        pushUpRequestCount++;
        // With BaseHeight 0, the third request targets 3 * 41 = 123.
        targetHeight = BaseHeight + (pushUpRequestCount * moveUnit);

        if (!isPushing)
        {
            isPushing = true;

            if (this.gameObject.activeSelf)
            {
                this.StartCoroutine(PushUpEvent());
            }
            else
            {
                // Unity cannot start a coroutine on an inactive object, so the start waits for
                // OnEnable.
                onEnable = () => { this.StartCoroutine(PushUpEvent()); };
            }
        }
    }

    public IEnumerator PushUpEvent()
    {
        while (this.transform.localPosition.y < targetHeight)
        {
            yield return null;

            // Rises 500 units per second of unscaled time; after the loop, the position is set
            // exactly to the target.
            float pushTic = Time.unscaledDeltaTime * 500;

            Vector3 currPos = this.transform.localPosition;
            currPos.y += pushTic;
            this.transform.localPosition = currPos;

            while (App.Instance.IsPaused) { yield return null; }
        }

        Vector3 lastPos = this.transform.localPosition;
        lastPos.y = targetHeight;
        this.transform.localPosition = lastPos;

        isPushing = false;
    }

    private void OnEnable()
    {
        onEnable();
        onEnable = () => { };

        // Making it the last sibling draws the most recently enabled splash above the others.
        transform.SetAsLastSibling();
    }

    private void OnDisable()
    {
        targetHeight = 0;
        pushUpRequestCount = 0;
        isPushing = false;

        this.StopAllCoroutines();
    }

}
