/*
 * Shows short toast messages stacked upward from a base position, using a pool of cloned
 * UISplashElement objects. Initialize builds the pool and also pushes RefSplashObj into it, so the
 * reference object is reused like the clones. Each new splash starts at the base and pushes every
 * visible one up one slot. It then fades in, stays for a time based on its text length, hides and
 * returns to the pool.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UniRx;

public class UISplash : MonoBehaviour
{
    public UISplashElement RefSplashObj;

    public bool IsActive { get { return activeList.Count > 0; } }
    private ObjectPool<UISplashElement> splashPool;

    private Vector3 basePos;
    private List<UISplashElement> activeList = new List<UISplashElement>();

    public void Initialize()
    {
        gameObject.SetActive(true);

        splashPool = new ObjectPool<UISplashElement>(6, 3, () =>
        {
            // Clones are parented to this object at the reference's local position and stay
            // inactive until shown.
            GameObject obj = Instantiate(RefSplashObj.gameObject);
            obj.transform.SetParent(this.transform);
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = RefSplashObj.transform.localPosition;

            UISplashElement element = obj.GetComponent<UISplashElement>();
            obj.SetActive(false);
            return element;
        });

        splashPool.Push(RefSplashObj);

        basePos = RefSplashObj.transform.localPosition;

        RefSplashObj.gameObject.SetActive(false);
    }

    public void ShowSplash(string spText)
    {
        UISplashElement element = GetSplashObj();

        element.Text.text = spText;
        element.Icon.gameObject.SetActive(false);

        ShowSplash(spText, element);
    }

    public void ShowSplash(string spText, Sprite icon)
    {
        UISplashElement element = GetSplashObj();

        element.Text.text = spText;
        element.Icon.sprite = icon;
        element.Icon.gameObject.SetActive(true);

        ShowSplash(spText, element);
    }

    public void PushSplash(UISplashElement target)
    {
        target.gameObject.SetActive(false);
        splashPool.Push(target);
        activeList.Remove(target);
    }

    private void ShowSplash(string spText, UISplashElement content)
    {
        var splash = content.GetComponent<RectTransform>();
        splash.localPosition = basePos;

        // Existing splashes move up before the new one joins activeList, so the new one stays at
        // the base.
        activeList.ForEach(e => e.PushUp());

        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowOpen");

        bool isAsian = App.Instance.Lang.Current == eLang.KR || App.Instance.Lang.Current == eLang.JP || App.Instance.Lang.Current == eLang.ZhHans || App.Instance.Lang.Current == eLang.ZhHant;
        float secPerKeyword = isAsian ? 0.05f : 0.02f; // 언어별로 텍스트 속도 조정
        // For example, 30 characters take 1.5 s in Korean at 0.05 each, but 0.6 s in English,
        // which the next line raises to the 1-second minimum.
        float showDurationSecond = secPerKeyword * spText.Length;
        showDurationSecond = Mathf.Max(1, showDurationSecond);

        App.Instance.UI.FadeInWindow(content.gameObject, 16).Delay(TimeSpan.FromSeconds(showDurationSecond)).Subscribe(_ =>
        {
            content.gameObject.SetActive(false);
            PushSplash(content);
        });

        activeList.Add(content);
    }

    private UISplashElement GetSplashObj()
    {
        UISplashElement obj = splashPool.Pop();
        // Gives the element the base Y, so its PushUp targets count slots up from the base.
        obj.BaseHeight = basePos.y;
        return obj;
    }
}
