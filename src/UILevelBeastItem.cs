/*
 * One beast row that switches between an unknown placeholder and the full view, depending on
 * whether the beast has been discovered. ReloadInfo shows the placeholder for undiscovered beasts.
 * Otherwise it runs Initialize once to set the name, skill texts, grade colour and button, then
 * fills level, power, stamina, cost and button state on every call. isUnknownBeast keeps
 * SetUnknownState from redoing its work and is cleared by Initialize. initialized keeps Initialize
 * from running twice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UniRx;
using System;

public class UILevelBeastItem : UILevelItem
{

  public Text Power;
  public Text Stamina;

  public GameObject SkillLockObj;
  public GameObject SkillStatObj;

  public UIStringController SkillName;
  public UIStringController SkillDescript;

  public Image BasePanel;
  public Image GradePanelA;


  private bool isUnknownBeast = false;
  private bool initialized = false;

  public int ID { get; set;}
  public UILevelBeastTab ParentTab {get;set;}

  // 平常状态下的读取
  public void ReloadInfo()
  {
    if(UserProperty.BeastKnownDic[ID] == false ){
      // 还没发现的弹弓兽只显示未知状态
      SetUnknownState();
      return;
    }

    if(initialized == false){
      Initialize();
    }

    int level = UserProperty.BeastLevel[ID].Value;

    // Skill stats appear from level 100 onward; below that the lock object is shown instead.
    bool isSkillStat = level >= 100;
    SkillStatObj.SetActive(isSkillStat);
    SkillLockObj.SetActive(!isSkillStat);

    GameData gameData = GameHost.GameDB;
    long levelUpCoust = gameData.GetBeastLevelUpCost(ID);

    Level.text = level.ToString();
    Power.text = App.Instance.Lang.Unit(gameData.GetBeastPower(ID));
    Stamina.text = string.Format("{0:#}", gameData.GetBeastMaxStamina(ID));

    // Cost text is written only below the maximum level, so at the maximum it keeps whatever text
    // it had before.
    if(level == GameHost.GameDB.BeastMaxLevel){
      // 最大等级专属内容
      LevelUp.enabled = false;
      MaxLevelMask.SetActive(true);
    }
    else{
      // 可以升级的时候
      Cost.text = App.Instance.Lang.Gold(levelUpCoust, true);
    }

    // 设置升级按键
    SetButtonStateGold(levelUpCoust);
  }

  public void Initialize()
  {
    // 已经发现弹弓兽了所以可以读取
    this.Icon.color = Color.white;

    this.isUnknownBeast = false;
    // The beast ID itself serves as the string ID of its name.
    this.ItemName.ChangeStringID(ID);

    int baseID = ID % GameHost.GameDB.BeastBaseID;
    // Example: for a beast whose ID modulo BeastBaseID is 3, the skill name ID is BeastBaseID +
    // 100030 and the description ID is one more.
    int skillNameID = GameHost.GameDB.BeastBaseID + 100000 + (baseID ) * 10;
    int skillDescriptID = skillNameID + 1;

    this.SkillName.ChangeStringID(skillNameID);
    this.SkillDescript.ChangeStringID(skillDescriptID);

    // 把技能的数值带入说明
    SkillDB tempDB = GameHost.GameDB.SkillDic[ID];
    // Chance is shown as a percentage, e.g. 0.25 becomes 25. Heal skills scale their value the
    // same way, while gold-up skills add 1, so 0.5 becomes 1.5.
    float chance = tempDB.Chance * 100f;
    float value = tempDB.Value;
    if(tempDB.Type == eSkillType.HealSelf ||
      tempDB.Type == eSkillType.HealSelf_OnAttack||
      tempDB.Type == eSkillType.HealWhole){
        value *= 100f;
    }
    else if(tempDB.Type == eSkillType.AttackGoldUpWhole ||
      tempDB.Type == eSkillType.AttackGoldUp){
      value += 1f;
    }
    
    this.SkillDescript.SetSkillValue(chance,value);

    // 设置初始按键
    SetEnableLevelButton();

    GradePanelA.color = GameHost.GameDB.GetBeastGradeColor(ID);

    initialized = true;
  }

  public void InitializeButton()
  {
    this.LevelUp.OnClickAsObservable().First().Repeat().Subscribe(
      (_) => {
        bool isRepeatable = false;
        GameHost.RequestBeastLevelUp(ID, out isRepeatable);
    });
  }

  public void SetUnknownState()
  {
    if(isUnknownBeast)return;

    this.isUnknownBeast = true;
    // The icon is dimmed to nearly transparent black and every stat is replaced by a placeholder
    // until the beast is known.
    this.Icon.color = new Color(0,0,0,0.1f);
    this.ItemName.ChangeStringID(1000000);
    this.Level.text = "?";
    this.Power.text = "?";
    this.Stamina.text = "?";

    SkillStatObj.SetActive(false);
    SkillLockObj.SetActive(true);

    Cost.text = "-";
    GradePanelA.color = Color.black;
    SetDisableLevelButton();
  }

  public void SetIcon(int id){
    Icon.sprite = App.Instance.BeastElements.GetLobbyBeastIconSprite(id);
  }

  private int GetStringIDSpeedDescript(){
    if(GameHost.GameDB.GetBeastAfterAttack(ID) > 1.01f){
      return 50100401;
    }
    else if(GameHost.GameDB.GetBeastAfterAttack(ID) > 0.91f){
      return 50100402;
    }
    else if(GameHost.GameDB.GetBeastAfterAttack(ID) > 0.8f){
      return 50100403;
    }
    else if(GameHost.GameDB.GetBeastAfterAttack(ID) > 0.7f){
      return 50100404;
    }
    else{
      return 50100405;
    }
  }

}
