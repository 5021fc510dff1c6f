/*
 * Builds the beast level-up list by pairing each beast ID ending in 0 with the next ID as its
 * mutant. Each pair gets a tab cloned from a template tab. Initialize fills TabList and ItemDic,
 * wires each item's button and hides the template. ReloadInfo then updates tab visibility before
 * refreshing each item.
 */
using UnityEngine;

using System.Collections.Generic;
using UnityEngine.UI;
using UniRx;

public class UILevelBeast
{
  public Dictionary<int, UILevelBeastItem> ItemDic = new Dictionary<int, UILevelBeastItem>();
  public List<UILevelBeastTab> TabList = new List<UILevelBeastTab>();

  public void Initialize()
  {
    GameData gameData = GameHost.GameDB;
    UILevelBeastTab orgTab = GameHost.Bind.Lobby.LevelBeastTab;
    foreach(int id in gameData.BeastDic.Keys){
      // Example: key 120 yields a tab holding normal 120 and mutant 121. Keys not ending in 0 are
      // skipped here, and 121 is added whether or not it is a key.
      if(id % 10 == 0){
        // 普通种与突变种成对放进同一个页签
        int normalID = id;
        int mutantID = id +1;

        GameObject tabObj = GameObjectCreator.MakeBro(orgTab.gameObject);
        UILevelBeastTab tabItem = tabObj.GetComponent<UILevelBeastTab>();
        // Initialize must come before the item fields are set, because it creates the mutant clone
        // that ItemMutant refers to.
        tabItem.Initialize();

        tabItem.NormalID = normalID;
        tabItem.MutantID = mutantID;

        tabItem.ItemNormal.ID = normalID;
        tabItem.ItemMutant.ID = mutantID;

        tabItem.ItemNormal.SetIcon(normalID);
        tabItem.ItemMutant.SetIcon(mutantID);

        TabList.Add(tabItem);
        ItemDic.Add(normalID, tabItem.ItemNormal);
        ItemDic.Add(mutantID, tabItem.ItemMutant);
      }
    }

    // 初始化所有画面上的按键
    foreach(KeyValuePair<int, UILevelBeastItem> pair in ItemDic){
        pair.Value.ID = pair.Key;
        pair.Value.InitializeButton();
    }

    // 将原本的复制源隐藏掉
    orgTab.gameObject.SetActive(false);
  }

  public void ReloadInfo()
  {
    foreach(UILevelBeastTab tab in TabList){
      tab.ReloadInfo();
    }

    foreach(KeyValuePair<int, UILevelBeastItem> pair in ItemDic){
      pair.Value.ReloadInfo();
    }
  }
}
