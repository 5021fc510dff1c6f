/*
 * One battle-upgrade row: ReloadInfo reads the item's level and level-up cost, then fills the
 * level, current value, next-level gain, cost text and button state. SetItemType must run before
 * InitializeStrings and ReloadInfo, since both read BattleItemType. Most items show their raw
 * value scaled by 100. GoldSupportPowerA and GoldSupportPowerC instead take their current value
 * from their own game-data getters and scale their gain by a base fire-power factor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UniRx;

public class UILevelBattleItem : UILevelCreateItem
{
  public UIBeastLevelUPEventTrigger HoldLevelUp;
  public Image CostIcon;
  protected eBattleItem BattleItemType;

  public override void ReloadInfo()
  {
    GameData gameData = GameHost.GameDB;
    long levelUpCost = gameData.GetBattleItemLevelUpCost(BattleItemType);
    int level = UserProperty.BattleFuncLevel[BattleItemType].Value;

    Level.text = level.ToString();

    // 战斗强化系统直接显示功能数值原始值
    double currentValue = gameData.GetBattleItemRawValue(BattleItemType, level);
    // Example: a raw value of 0.05 is shown as 5, and a rise from 0.05 to 0.06 at the next level
    // shows a Next of 1.
    if(BattleItemType != eBattleItem.GoldSupportPowerA &&
        BattleItemType != eBattleItem.GoldSupportPowerC ){
      // 因为都没有小数点，所以全部都用Level来显示
      StatusValue.Value = currentValue * 100.0;
    }
    else{
      switch(BattleItemType){
        case eBattleItem.GoldSupportPowerA:
        StatusValue.Value = gameData.GetSupportDropFirePower();
        break;
        case eBattleItem.GoldSupportPowerC:
        StatusValue.Value = gameData.GetSupportAttackerPower();
        break;
      }
    }

    if(gameData.IsBattleItemMaxLevel(BattleItemType)){
      // 如果已经是满级了, 那就禁止使用LevelUp按钮, 并且设置为满级的层级上
      this.LevelUp.enabled = false;
      this.MaxLevelMask.SetActive(true);
    }
    else{
      // 还没到满级的话,那计算下一级数值的话就可以计算了
      this.LevelUp.enabled = true;
      this.MaxLevelMask.SetActive(false);
      double CompareVlaue = gameData.GetBattleItemRawValue(BattleItemType, level + 1);
      if(BattleItemType != eBattleItem.GoldSupportPowerA &&
          BattleItemType != eBattleItem.GoldSupportPowerC ){
        // 因为都没有小数点，所以全部都用Level来显示
        Next.Value = (CompareVlaue - currentValue) * 100.0;
      }
      else{
        // For the two support items the raw gain is multiplied by their base fire-power factor
        // instead of 100. For example, a gain of 2 with a factor of 10 shows 20.
        double showInRawVaslue = CompareVlaue - currentValue;
        double showInValue = showInRawVaslue;

        switch(BattleItemType){
        case eBattleItem.GoldSupportPowerA:
          showInValue *= gameData.BasisSupportFirePowerA;
          break;
        case eBattleItem.GoldSupportPowerC:
          showInValue *= gameData.BasisSupportFirePowerC;
          break;
        }
        Next.Value =showInValue;
      }
    }

    // 在最后设置按键的状态; at the top level the button stays disabled.
    bool isMaxLevel = gameData.IsBattleItemMaxLevel(BattleItemType);
    if(this.IsCandy){
      // The '#,###' format turns a cost of 0 into an empty string and groups thousands otherwise,
      // e.g. 12345 becomes 12,345.
      Cost.text = string.Format("{0:#,###}", levelUpCost);
      if(!isMaxLevel) SetButtonStateCandy(levelUpCost);
    }
    else{
      // 显示金币的话就开始显示带符号的了
      string costString = App.Instance.Lang.Gold(levelUpCost, true);
      Cost.text = costString;
      if(!isMaxLevel) SetButtonStateGold(levelUpCost);
    }
  }

  public void SetItemType(eBattleItem type){
    BattleItemType = type;
    Icon.sprite = App.Instance.UIElements.BattleIconDic[type];
  }

  public void DeleteHoldLevelUp(){
    // DestroyImmediate removes the trigger, the gauge object and the component at once rather than
    // at the end of the frame, so clones made from this object in the same frame no longer carry
    // them. The component is destroyed last because the trigger and gauge are reached through it.
    GameObject.DestroyImmediate(this.HoldLevelUp.GetComponent<EventTrigger>());
    GameObject.DestroyImmediate(this.HoldLevelUp.HoldGauge.gameObject);
    GameObject.DestroyImmediate(this.HoldLevelUp);
  }

  public override void InitializeStrings()
  {
    // 自动绑定对象物件的ID, 然后还有游戏数据库ID;
    int itemNameID = GameData.GetStringIDBattleFuncItemName(BattleItemType);
    ItemName.ChangeStringID(itemNameID);

    int itemDescriptID = GameData.GetStringIDBattleFuncDescript(BattleItemType);
    ItemDescript.ChangeStringID(itemDescriptID);

    int StatusNameID = GameData.GetStringIDBattleFuncValueName(BattleItemType);
    StatusName.ChangeStringID(StatusNameID);

    int StatusValueID = GameData.GetStringIDBattleFuncValueUnit(BattleItemType);
    StatusValue.ChangeStringID(StatusValueID);

    int nextID = GameData.GetStringIDBattleFuncNext(BattleItemType);
    Next.ChangeStringID(nextID);

    // Only the two support items switch both numbers to the short display, in line with the
    // different scale ReloadInfo uses for them.
    if(BattleItemType == eBattleItem.GoldSupportPowerA ||
      BattleItemType == eBattleItem.GoldSupportPowerC ){
        Next.ShortValue = true;
        StatusValue.ShortValue = true;
    }
  }
    
  public override void InitializeButton()
  {
    // First().Repeat() takes one click, completes and subscribes again, so the handler runs on
    // each click.
    this.LevelUp.OnClickAsObservable().First().Repeat().Subscribe(_ => {
      UserProperty.RequestBattleLevelUp(BattleItemType);

      // 战斗强化升级是没有回收流程的, 所以直接读取数据即可
      ReloadLevelInfo();
    });
  }

  protected void ReloadLevelInfo(){
    
  }
}
