/*
 * Drives a support fire button's cooldown bar from the cooldown state in UserProperty, polling it
 * each frame and calling the finish callback once the cooldown is over. Initialize must set the
 * type and callback before either start method is used.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UISupportFireCoolTime : MonoBehaviour
{
    private eCoolTime coolTimeType;

    private Slider slider;

    private Action onFinishCoolTime;

    void Awake()
    {
        slider = gameObject.GetComponent<Slider>();
    }

    public void Initialize(eCoolTime _coolTimeType, Action _onFinishCoolTime)
    {
        coolTimeType = _coolTimeType;
        onFinishCoolTime = _onFinishCoolTime;
    }

    public void StartCoolTime()
    {
        UserProperty.SetStartCoolTime(coolTimeType);
        ResumeCoolTime();
    }

    /// <summary>
    /// Runs the bar for a cooldown already started, such as one loaded with the save.
    /// </summary>
    public void ResumeCoolTime()
    {
        StartCoroutine(updateCoolTime());
    }

    IEnumerator updateCoolTime()
    {
        // The bar shows the remaining rate each frame; on finish it is set to 1 before the
        // callback runs.
        while (UserProperty.IsUnderCoolTime(coolTimeType))
        {
            var remainCoolTimeRate = UserProperty.GetRemainCoolTimeRate(coolTimeType);
            slider.value = remainCoolTimeRate;
            yield return null;
        }
        slider.value = 1.0f;
        onFinishCoolTime();
    }
}
