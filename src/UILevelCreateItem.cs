/*
 * Base row for a candy-priced lobby creation upgrade, also the base of the battle, creator-upgrade
 * and overclock rows. ReloadInfo fills the level, cost, current value and gap to the next level,
 * and sets the button. InitializeStrings picks the text IDs and caches the LobbyRuler. A click
 * requests the level-up, then ReloadLevelInfo refreshes the lobby component that the status
 * affects.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class UILevelCreateItem : UILevelItem
{
	public UIStringController ItemDescript;
	public UIStringController StatusName;
	public UIStringController StatusValue;

	// 类型永远都是Candy
	private eLobbyStatus ItemType;
	private LobbyRuler LobbyRuler;

	public virtual void ReloadInfo()
	{
		GameData gameData = GameHost.GameDB;
		long levelUpCost = gameData.GetLobbyStatusLevelUpCost(ItemType);
		int level = UserProperty.LobbyFuncLevel[ItemType].Value;

		Level.text = level.ToString();
		// '#,##0' keeps a single 0 for a zero cost and groups thousands, e.g. 12345 shows as
		// 12,345.
		Cost.text = string.Format("{0:#,##0}", levelUpCost);

		double currentValue = gameData.GetLobbyStatusRawValue(ItemType, level);
		StatusValue.Value = currentValue;

		if(gameData.IsLobbyStatusMaxLevel(ItemType)){
			// 如果已经是满级了, 那就禁止使用LevelUp按钮, 并且设置为满级的层级上
			this.LevelUp.enabled = false;
			this.MaxLevelMask.SetActive(true);
		}
		else{
			// 还没到满级的话,那计算下一级数值的话就可以计算了
			this.LevelUp.enabled = true;
			this.MaxLevelMask.SetActive(false);
			// The gap is taken as an absolute value so decreasing statuses still show a positive
			// step, e.g. going from 10 to 8 shows 2.
			double CompareVlaue = gameData.GetLobbyStatusRawValue(ItemType, level + 1);
			// 找出绝对值
			Next.Value = System.Math.Abs(CompareVlaue - currentValue);	
			SetButtonStateCandy(levelUpCost);
		}
	}

	public virtual void SetItemType(eLobbyStatus type){
		ItemType = type;
		Icon.sprite = App.Instance.UIElements.CreateIconDic[type];
	}

	public virtual void InitializeStrings()
	{
		this.LobbyRuler = GameHost.LobbyRuler;

		bool isValueCheck = false;
		// At level 0, AutoCreate and AutoUnion use their own name, description and next texts, and
		// isValueCheck then skips the per-type IDs below.
		if(UserProperty.LobbyFuncLevel[ItemType].Value == 0){
			// 只有自动创造和结合表示有独立说明且未开启的状态
			if(ItemType == eLobbyStatus.AutoCreate){
				isValueCheck = true;
				ItemName.ChangeStringID(50300045);
				ItemDescript.ChangeStringID(50300046);
				Next.ChangeStringID(50300047);
			}
			else if(ItemType ==eLobbyStatus.AutoUnion){
				isValueCheck = true;
				ItemName.ChangeStringID(50300055);
				ItemDescript.ChangeStringID(50300056);
				Next.ChangeStringID(50300057);
			}
		}
		

		// 自动绑定对象物件的ID, 然后还有游戏数据库ID;
		if(!isValueCheck){
			int itemNameID = GameData.GetStringIDLobbyFuncItemName(ItemType);
			ItemName.ChangeStringID(itemNameID);

			int itemDescriptID = GameData.GetStringIDLobbyFuncDescript(ItemType);
			ItemDescript.ChangeStringID(itemDescriptID);

			int nextID = GameData.GetStringIDLobbyFuncNext(ItemType);
			Next.ChangeStringID(nextID);
		}

		int StatusNameID = GameData.GetStringIDLobbyFuncValueName(ItemType);
		StatusName.ChangeStringID(StatusNameID);

		int StatusValueID = GameData.GetStringIDLobbyFuncValueUnit(ItemType);
		StatusValue.ChangeStringID(StatusValueID);
	}

	public virtual void InitializeButton()
	{

	  this.LevelUp.OnClickAsObservable().First().Repeat().Subscribe(_ => {
	    UserProperty.RequestCreateLevelUp(ItemType);
	    ReloadLevelInfo();
	  });
	}

	protected virtual void ReloadLevelInfo(){
	  switch(ItemType){
	    case eLobbyStatus.Space:
	      this.LobbyRuler.RefreshBeastCountUI();
	    break;
	    case eLobbyStatus.CreatorTime:
    		GameHost.Bind.Lobby.BeastCreator.ReloadCreateTimeInfo();
	    break;
	    case eLobbyStatus.CreatorMaxCount:
    		GameHost.Bind.Lobby.BeastCreator.ReloadMaxStackInfo();
	      break;
	    case eLobbyStatus.AutoCreate://自动创造等级为1的时候自动开始
	    	// Only the step from 0 to 1 starts automation. Re-running InitializeStrings replaces
	    	// the level-0 texts with the normal ones, then ReloadInfo refreshes the numbers.
	    	if(UserProperty.LobbyFuncLevel[ItemType].Value == 1){
	    		GameHost.Bind.Lobby.AutoCreator.StartAuto();
	    		// 在这里显示出发内容
	    		InitializeStrings();
			    ReloadInfo();
	    	}
	      break;
	    case eLobbyStatus.AutoUnion://自动组合等级为1的时候自动开始
	    	if(UserProperty.LobbyFuncLevel[ItemType].Value == 1){
	    		GameHost.Bind.Lobby.AutoUnion.StartAuto();
	    		// 在这里显示出发内容
	    		InitializeStrings();
			    ReloadInfo();
	    	}
	      break;
	    case eLobbyStatus.UnionUpgradeChance:
	    break;
	  }
	}
}
