/*
 * Builds and refreshes the lobby invent list: one cloned item per eInvent value, each with its
 * pick chance, ordered with time-ordered picks first, then the priority types, then the rest. The
 * invent button requests a pick from UserProperty, shows a splash and the item's FX, then
 * broadcasts through OnClickInventBroadcaster. ReloadInfo recomputes chances, button state, cost
 * gauge and progress, and Initialize calls it last. SelectRandomInventItem draws a weighted pick
 * among the types not excluded.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UniRx;


public class UILevelInvent
{
  public Dictionary<eInvent, UILevelInventItem> ItemDic;
  /// <summary>
  /// Static, so every instance shares one broadcaster for invent clicks.
  /// </summary>
  static Broadcaster.MIC onClickInventMic = new Broadcaster.MIC();
  /// <summary>
  /// Display order for the listed types; other types are placed after them.
  /// </summary>
  List<eInvent> priorityList;

  public UILevelInvent()
  {
    ItemDic = new Dictionary<eInvent, UILevelInventItem>();
    List<eInvent> spontyList = new List<eInvent>();
    spontyList.Add(eInvent.AddUpgradeChance);
    spontyList.Add(eInvent.AddAtk);
    spontyList.Add(eInvent.WreckHitMeatChance);
    spontyList.Add(eInvent.WreckHitGoldChance);
    spontyList.Add(eInvent.WreckBreakCandyChance);
    spontyList.Add(eInvent.WreckBreakMeatChance);
    spontyList.Add(eInvent.WreckBreakGoldChance);
    priorityList = spontyList;
  }

  public static Broadcaster OnClickInventBroadcaster
  {
    get { return onClickInventMic.Broadcaster; }
  }

  public UILevelInventBind Bind
  {
    get { return GameHost.Bind.Lobby.LevelInventBind; }
  }


  public void Initialize()
  {
    Bind.InventCost.text = GameHost.GameDB.InventPickCost.ToString();
    // 리스트 생성
    UILevelInventItem invtent = Bind.LevelInventItem;
    foreach (eInvent type in Enum.GetValues(typeof(eInvent)))
    {
      GameObject bro = GameObjectCreator.MakeBro(invtent.gameObject);
      UILevelInventItem item = bro.GetComponent<UILevelInventItem>();
      item.PickedFXObj.SetActive(false);
      ItemDic.Add(type, item);
    }
    // 리스트 텍스트 설정
    foreach (var p in ItemDic)
    {
      p.Value.SetItemType(p.Key);
      p.Value.InitializeStrings();
    }
    // The template is hidden so only the clones show.
    invtent.gameObject.SetActive(false);
    if (!(GameHost.GameDB.IsAllInventFinished()))
    {
      var lang = App.Instance.Lang;
      Bind.InventButton.enabled = true;
      // First().Repeat() resubscribes after each click, so each click runs the handler once.
      Bind.InventButton.OnClickAsObservable().First().Repeat().Subscribe(_ =>
      {
        bool isSuccess = false;
        bool isNewPick = false;
        eInvent? pickedInvent = null;
        UserProperty.RequestInventPickUp(out isSuccess, out pickedInvent, out isNewPick);
        // A failed request leaves the UI untouched.
        if (isSuccess == false)
          return;
        eInvent pickedItem = pickedInvent.Value;
        // 이펙트
        int pickedStringID = (int)pickedItem;
        int useStringID = 0;
        if(isNewPick)
        {
          useStringID = 50500010;
        }
        else
        {
          useStringID = 50500011;
        }
        string log = string.Format(lang.Word(useStringID), lang.Word(pickedStringID));
        App.Instance.UI.ShowSplash(log);
        ItemDic[pickedItem].ShowPickItemFX();
        Bind.ScrollContentRect.anchoredPosition = new Vector2(0, 0);
        onClickInventMic.Say();
        if (isNewPick)
          App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_NewInvent");
        else
          App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_InventLevelUp");
      });
    }
    // 업그레이드 완료 상태
    else
    {
      Bind.InventAllCompleteMask.SetActive(true);
      Bind.InventButton.enabled = false;
    }
    Bind.InventPercentText.ChangeStringID(1);
    ReloadInfo();
  }

  public void ReloadInfo()
  {
    // 반복 체크 되지 않은 도전항목
    var exceptPickList = UserProperty.GetInventExceptPickList();
    // Each chance is the type's base weight over the summed weight of non-excluded types, as a
    // percentage: weights 20 and 60 with nothing excluded give 25% and 75%.
    float sumChance = GameHost.GameDB.GetChanceSumInventItem(exceptPickList);
    foreach (var list in ItemDic)
    {
      list.Value.ReloadInfo();
      float chance = (float)GameHost.GameDB.InventPickBasePercentDic[list.Key] / sumChance * 100f;
      list.Value.Cost.text =
        string.Format(App.Instance.Lang.Word(1), chance);
    }
    // Priority types take their list index as sibling index; the others are sent to the end.
    foreach(var pair in ItemDic)
    {
      if(!priorityList.Contains(pair.Key))
      {
        pair.Value.transform.SetAsLastSibling();
        continue;
      }
      int index = priorityList.IndexOf(pair.Key);
      pair.Value.transform.SetSiblingIndex(index);
    }
    List<eInvent> timeList = UserProperty.GetInventListTimeOrder();
    // Applied last with SetAsFirstSibling, so the final entry of timeList ends up at the top.
    timeList.ForEach(i => ItemDic[i].transform.SetAsFirstSibling());

    int candyCost = GameHost.GameDB.InventPickCost;
    // All-finished takes precedence; otherwise the button is enabled only when Candy covers the
    // pick cost.
    if (GameHost.GameDB.IsAllInventFinished())
    {
      Bind.InventAllCompleteMask.SetActive(true);
      Bind.InventButton.image.color = GameHost.Bind.BaseDisableColor;
      Bind.InventButton.enabled = false;
    }
    else if(UserProperty.Candy.Value >= candyCost)
    {
      Bind.InventButton.enabled = true;
      Bind.InventButton.image.color = GameHost.Bind.BaseEnableColorCandy;
    }
    else
    {
      Bind.InventButton.enabled = false;
      Bind.InventButton.image.color = GameHost.Bind.BaseDisableColor;
    }
    Bind.InventCostGauge.value = 
      UserProperty.Candy.GetRatio(candyCost);
    float invetProgress = GameHost.GameDB.GetInventProgress();
    Bind.InventProgress.value = invetProgress;
    Bind.InventPercentText.Value = invetProgress * 100.0f;
    // NoInventMask shows only while progress is exactly zero.
    if (invetProgress > 0f)
      Bind.NoInventMask.SetActive(false);
    else
      Bind.NoInventMask.SetActive(true);
  }

  /// <summary>
  /// Reseeds the global UnityEngine.Random state from UtcNow ticks on each call. It walks the
  /// weights in dictionary order, skipping excluded types, and returns the first type whose running
  /// total reaches the roll: with weights 10, 30 and 60 and a roll of 35, the totals 10 and 40
  /// reach it at the second type. It returns null when no type qualifies, such as when every type
  /// is excluded.
  /// </summary>
  public eInvent? SelectRandomInventItem(List<eInvent> excepts)
  {
    UnityEngine.Random.InitState((int)DateTime.UtcNow.Ticks);
    float sumChance = GameHost.GameDB.GetChanceSumInventItem(excepts);
    float rndValue = UnityEngine.Random.value * sumChance;
    int sumWeightChance = 0;
    Dictionary<eInvent, int> invents = GameHost.GameDB.InventPickBasePercentDic;
    foreach (var e in invents.Keys)
    {
      if (excepts.Contains(e))
        continue;
      sumWeightChance += invents[e];
      if (rndValue <= sumWeightChance)
        return e;
    }
    return null;
  }

}
