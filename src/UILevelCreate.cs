/*
 * Builds the lobby creation-upgrade list. Six whitelisted statuses get rows cloned from a candy
 * template, while CreatorUpgrade and OverClock use rows already placed in the lobby. Initialize
 * gives every row its type, strings and button, marks all as candy-priced, hides the template and
 * runs ReloadInfo. ReloadInfo shows a row only when the account level meets its unlock level. A
 * static broadcaster, shared by all instances, lets RequestSayLevelUp announce a leveled status to
 * its listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;

public class UILevelCreate
{
  
  public Dictionary<eLobbyStatus, UILevelCreateItem> ItemDic = new Dictionary<eLobbyStatus, UILevelCreateItem>();

  public void Initialize()
  {
    // 通过设定数值反复回收
    UILevelCreateItem road = GameHost.Bind.Lobby.LevelCreateItemCandy;

    List<eLobbyStatus> whiteList = new List<eLobbyStatus>(){
      eLobbyStatus.Space,
      eLobbyStatus.CreatorTime,
      eLobbyStatus.CreatorMaxCount,
      eLobbyStatus.AutoCreate,
      eLobbyStatus.AutoUnion,
      eLobbyStatus.UnionUpgradeChance,
    };
    foreach(eLobbyStatus item in Enum.GetValues(typeof(eLobbyStatus))){
      // 看下自己是否存在于列表之中
      if(whiteList.Contains(item) == false){
        continue;
      }
      GameObject obj = GameObjectCreator.MakeBro(road.gameObject);
      UILevelCreateItem itemScript = obj.GetComponent<UILevelCreateItem>();
      ItemDic.Add(item, itemScript);
    }

    // 创造树等级比较特别,所以直接放到预设里面去了
    var creatorItem = GameHost.Bind.Lobby.LevelCreateItemCreatorUpgrade;
    var overClockItem = GameHost.Bind.Lobby.LevelCreateItemOverclock;
    // The prebuilt creator row is placed at sibling index 7, and the overclock row is moved to the
    // end of the list.
    creatorItem.transform.SetSiblingIndex(7);
    overClockItem.transform.SetAsLastSibling();
    ItemDic.Add(eLobbyStatus.CreatorUpgrade, creatorItem);
    ItemDic.Add(eLobbyStatus.OverClock, overClockItem);

    // 赋值物件们
    foreach(KeyValuePair<eLobbyStatus, UILevelCreateItem> pair in ItemDic){
      // SetItemType comes first because InitializeStrings reads the type. InitializeStrings comes
      // before InitializeButton because it caches the LobbyRuler that a Space level-up click uses.
      pair.Value.SetItemType(pair.Key);
      pair.Value.InitializeStrings();
      pair.Value.InitializeButton();
      pair.Value.IsCandy = true;
    }

    // 结束之后需要禁用预制
    road.gameObject.SetActive(false);

    ReloadInfo();
  }

  public void ReloadInfo()
  {
    var functionLevel = GameHost.GameDB.CreateFuncActiveDic;
    int level = UserProperty.AccountLevel.Value;

    foreach(KeyValuePair<eLobbyStatus, UILevelCreateItem> pair in ItemDic){
      // 當滿足解鎖等級,顯示
      // 當等級用完, 不顯示
      if(level >= functionLevel[pair.Key]){
        pair.Value.gameObject.SetActive(true);
        pair.Value.ReloadInfo();
      }
      else{
        pair.Value.gameObject.SetActive(false);
      }
    }
  }

  private static Broadcaster<eLobbyStatus>.MIC onLevelUpCreateMic = new Broadcaster<eLobbyStatus>.MIC();
  public static Broadcaster<eLobbyStatus> OnLevelUpCreateBroadcaster => onLevelUpCreateMic.Broadcaster;


  public void RequestSayLevelUp(eLobbyStatus type){
    onLevelUpCreateMic.Say(type);
  }
}
