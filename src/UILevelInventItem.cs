/*
 * One invention row: at level 0 ReloadInfo shows a not-owned mask. Otherwise it shows the level's
 * factor as a percentage, and 'MAX' at the top level. InitializeStrings derives both text IDs from
 * the eInvent value.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelInventItem : UILevelItem
{
  public UIStringController ItemDescript;
  public LobbyRuler LobbyRuler;
  public GameObject NoHaveMask;
  public GameObject PickedFXObj;

  public eInvent ItemType { get; set; }

  public void ReloadInfo()
  {
    int lv = UserProperty.InventLevel[ItemType].Level;
    if(lv == 0){
      // 没有购买这个功能
      this.Level.text = lv.ToString();
      this.NoHaveMask.SetActive(true);
      this.ItemDescript.Value = 0;
      return;
    }
    
    var gameData = GameHost.GameDB;
    NoHaveMask.SetActive(false);
    // Example: a factor of 0.15 at the current level is shown as 15.
    float descriptValue = gameData.InventionDic[ItemType].Value[lv].Factor;
    ItemDescript.Value = descriptValue * 100f;

    if(gameData.IsInventMaxLevel(ItemType)){
      // 已经是满级了
      this.Level.text = "MAX";
    }
    else{
      // 还不是满级的状况
      this.Level.text = lv.ToString();
    }
  }

  public void ShowPickItemFX(){
    // 掉落这个物品的时候提示你已经拿到了
    PickedFXObj.SetActive(true);
  }

  public void SetItemType(eInvent type){
    ItemType = type;
    Icon.sprite = App.Instance.UIElements.InventIconDic[type];
  }

  public void InitializeStrings(){
    // The enum's numeric value is the name ID, and the next number is the description ID.
    int indexValue = (int)ItemType;
    ItemName.ChangeStringID(indexValue);
    ItemDescript.ChangeStringID(indexValue +1);
  }

}
