/*
 * Fades a full-screen sprite in to TargetColor and back out to transparent black, holding still
 * while the app is paused. Each fade eases by a share of the remaining gap every frame, then snaps
 * to the exact color.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CurtainFX : MonoBehaviour
{
    SpriteRenderer curtain;

    const float speed = 5f;

    public Color TargetColor = new Color(0f, 0f, 0f, 1f);
    Color oriColor = new Color(0f, 0f, 0f, 0f);

    void Awake()
    {
        curtain = GetComponent<SpriteRenderer>();
    }

    public IEnumerator StageClosing()
    {
        gameObject.SetActive(true);
        // Lerp by unscaled delta × 5 closes about a twelfth of the gap per frame at 60 fps, so
        // alpha goes from 0 past 0.99 in about 53 frames, near 0.9 seconds.
        while (curtain.color.a < 0.99f)
        {
            while (App.Instance.IsPaused)
            {
                yield return null;
            }
            curtain.color = Color.Lerp(curtain.color, TargetColor, Time.unscaledDeltaTime * speed);
            
            yield return null;
        }

        curtain.color = TargetColor;
    }

    public IEnumerator StageOpening()
    {
        yield return null;

        while (curtain.color.a > 0.005f)
        {
            while (App.Instance.IsPaused)
            {
                yield return null;
            }
            curtain.color = Color.Lerp(curtain.color, oriColor, Time.unscaledDeltaTime * speed);
            
            yield return null;
        }

        curtain.color = oriColor;
        gameObject.SetActive(false);
    }

    public IEnumerator BossStageOpening()
    {
        // Unlike StageOpening, this activates the object first, starts at once and stops at alpha
        // 0.01.
        gameObject.SetActive(true);
        while (curtain.color.a > 0.01f)
        {
            while (App.Instance.IsPaused)
            {
                yield return null;
            }
            curtain.color = Color.Lerp(curtain.color, oriColor, Time.unscaledDeltaTime * speed);
            
            yield return null;
        }

        curtain.color = oriColor;
        gameObject.SetActive(false);
    }
    void OnDestroy()
    {

    }
}
