/*
 * Builds the battle-upgrade list by cloning one candy-priced row template, plus a gold-priced copy
 * of it, once per eBattleItem value. The rows are kept in ItemDic, keyed by item. Initialize must
 * run once before ReloadInfo. It fills ItemDic, gives each row its type, strings and button, hides
 * both templates and ends with a first ReloadInfo. ReloadInfo shows a row only once the account
 * level reaches that item's unlock level, and refreshes only the rows it shows.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System.Collections.Generic;
using System;

public class UILevelBattle
{
  public Dictionary<eBattleItem, UILevelBattleItem> ItemDic = new Dictionary<eBattleItem, UILevelBattleItem>();

  public void Initialize()
  {
    GameObject roadCandy = GameHost.Bind.Lobby.LevelBattleItemCandy.gameObject;
    // The gold template is cloned from the candy one before the hold-to-level-up parts are
    // stripped below, so gold rows keep those parts and candy rows do not.
    GameObject roadGold = GameObjectCreator.MakeBro(roadCandy);

    UILevelBattleItem itemScriptGold = roadGold.GetComponent<UILevelBattleItem>();
    itemScriptGold.CostIcon.sprite = GameHost.Bind.GoldSprite;
    itemScriptGold.Cost.color = GameHost.Bind.GoldColor;

    // 凌虐Candy(黑道)没有持有键(万恶的UnityEvent)
    UILevelBattleItem blackCandyItemScript =roadCandy.GetComponent<UILevelBattleItem>();
    blackCandyItemScript.DeleteHoldLevelUp();

    // Gold* items are cloned from the gold template and Candy* items from the candy template. Each
    // row later reads IsCandy to choose its cost format and button check.
    foreach(eBattleItem item in Enum.GetValues(typeof(eBattleItem))){
      GameObject road = null;
      bool isCandy = false;
      switch(item){
        case eBattleItem.GoldPower:
        case eBattleItem.GoldCriChance:
        case eBattleItem.GoldCriRatio:
        case eBattleItem.GoldLootRatio:
        case eBattleItem.GoldSupportPowerA:
        case eBattleItem.GoldSupportPowerB:
        case eBattleItem.GoldSupportPowerC:
          road = roadGold;
          isCandy = false;
        break;
        case eBattleItem.CandyRecoveryBattle:
        case eBattleItem.CandyRecoveryLobby:
        case eBattleItem.CandyPower:
        case eBattleItem.CandyCriChance:
        case eBattleItem.CandyCriRatio:
        case eBattleItem.CandyLootRatio:
          road = roadCandy;
          isCandy = true;
        break;
      }

      GameObject obj = GameObjectCreator.MakeBro(road);
      obj.name = item.ToString();
      UILevelBattleItem itemScript = obj.GetComponent<UILevelBattleItem>();
      itemScript.IsCandy = isCandy;
      ItemDic.Add(item, itemScript);
    }

    // SetItemType runs first because InitializeStrings and later reloads of the row read the type
    // it stores.
    foreach(KeyValuePair<eBattleItem, UILevelBattleItem> pair in ItemDic){
      pair.Value.SetItemType(pair.Key);
      pair.Value.InitializeStrings();
      pair.Value.InitializeButton();
    }

    // 复制用原石物件
    roadCandy.SetActive(false);
    roadGold.SetActive(false);

    ReloadInfo();
  }

  public void ReloadInfo()
  {
    var functionLevel = GameHost.GameDB.BattleFuncActiveDic;
    int level = UserProperty.AccountLevel.Value;

    foreach(KeyValuePair<eBattleItem, UILevelBattleItem> pair in ItemDic){
      // 当满足解锁等级,显示
      // 当等级用完, 不显示
      if(level >= functionLevel[pair.Key]){
        pair.Value.gameObject.SetActive(true);
        pair.Value.ReloadInfo();
      }
      else{
        pair.Value.gameObject.SetActive(false);
      }
    }
  }
}
