using System.Collections;
using UnityEngine;

public class UIBuffRemainTime : UIBuffRemain
{
    private float elapsedTime;
    private float duration;

    public override void StartBuffRemainCount(float _duration)
    {
        duration = _duration;
        isActive = true;
        // Calling this again without a stop replaces the running coroutine with a new one.
        StopAllCoroutines();
        StartCoroutine(startRemainTime());
    }

    private IEnumerator startRemainTime()
    {
        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            var sliderValue = elapsedTime / duration;
            slider.value = sliderValue;
            yield return null;
        }
        elapsedTime = 0;
        isActive = false;
        OnComplete();
    }
    public override void StopBuffRemainCount()
    {
        elapsedTime = 0;
        isActive = false;
        duration = 0f;
        // Stopping keeps the OnComplete that the handler set in Start, so this icon still
        // hides by itself after a later natural finish.
        StopAllCoroutines();
    }
}
