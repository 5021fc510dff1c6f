/*
 * Counts a buff down in stages rather than seconds, filling the bar one step on each stage change
 * and firing OnComplete when the count is reached.
 */
using UnityEngine;

public class UIBuffRemainStage : UIBuffRemain
{
    private int curCount;
    private int durationStageCount;

    public override void StartBuffRemainCount(float duration)
    {
        durationStageCount = (int)duration;
        curCount = 0;
        isActive = true;
        slider.value = 0;
    }

    public override void StopBuffRemainCount()
    {
        curCount = 0;
        durationStageCount = 0;
        isActive = false;
    }

    public override void ListenToStageChangeEvent()
    {
        if (isActive == false)
        {
            return;
        }

        curCount++;
        // With 3 stages, the bar reads 1/3, 2/3 and then 1, and the third change completes the
        // buff. The float duration is truncated, so 2.9 counts as 2.
        float sliderValue = (float)curCount / durationStageCount;
        slider.value = sliderValue;
        if (curCount >= durationStageCount)
        {
            isActive = false;
            OnComplete();
        }
    }
}
