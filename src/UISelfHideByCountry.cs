/*
 * Keeps this object active only while the current language is in AllowLang. It checks once in
 * Awake and again on each App.Instance.OnChangeLang event, until OnDestroy calls the returned
 * canceler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISelfHideByCountry : MonoBehaviour
{
  public List<eLang> AllowLang;
  private Action canceler;

  private void Awake()
  {
    Action<eLang> action = (Action<eLang>) (lang =>
    {
      for (int index = 0; index < this.AllowLang.Count; ++index)
      {
        if (lang == this.AllowLang[index])
        {
          this.gameObject.SetActive(true);
          return;
        }
      }
      this.gameObject.SetActive(false);
    });
    this.canceler = App.Instance.OnChangeLang.Subscribe(action);
    action(App.Instance.Lang.Current);
  }

  private void OnDestroy()
  {
    this.canceler();
  }
}
