/*
 * Base for a buff icon's remaining bar: Awake finds the child Slider, and subclasses fill it and
 * call OnComplete, which starts as an empty action so it can always be invoked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public abstract class UIBuffRemain : MonoBehaviour
{
    protected Slider slider;

    protected bool isActive;

    public Action OnComplete = new Action(() => { });

    void Awake()
    {
        slider = gameObject.GetComponentInChildren<Slider>();
    }

    public abstract void StartBuffRemainCount(float duration);
    public abstract void StopBuffRemainCount();
    public virtual void ListenToStageChangeEvent()
    {
    }
}
