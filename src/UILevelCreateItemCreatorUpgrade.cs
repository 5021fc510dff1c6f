/*
 * Creator-upgrade row whose level maps, through CreatorUpgradeDic, to the highest beast the
 * creator can make, shown by name. SetItemType ignores its argument and always uses
 * CreatorUpgrade. ReloadInfo disables the button once that beast's ID reaches
 * UserProperty.BeastKnownMaxID. Otherwise it applies the usual max-level check and names the next
 * level's beast.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class UILevelCreateItemCreatorUpgrade : UILevelCreateItem
{
	public UIStringController MaxBeastName;
	public GameObject DeactiveMask;

	private eLobbyStatus TypeValue;

	public override void ReloadInfo()
	{
		GameData gameData = GameHost.GameDB;
		long levelUpCost = gameData.GetLobbyStatusLevelUpCost(TypeValue);
		int level = UserProperty.LobbyFuncLevel[TypeValue].Value;

		Level.text = level.ToString();
		// '#,###' prints an empty string for a cost of 0.
		Cost.text = string.Format("{0:#,###}", levelUpCost);

		double currentValue = gameData.GetLobbyStatusRawValue(TypeValue, level);
		StatusValue.Value = currentValue;

		int currentStringID = GetMaxBeastID(level);
		MaxBeastName.ChangeStringID(currentStringID);

		if(currentStringID >= UserProperty.BeastKnownMaxID){
			// 已达到已知最大的情况下
			DeactiveMask.SetActive(true);
			LevelUp.enabled = false;
		}
		else{
			DeactiveMask.SetActive(false);

			// 还没达到已知最大的情况下
			if(gameData.IsLobbyStatusMaxLevel(TypeValue)){
				// 如果已经是满级了, 那就禁止使用LevelUp按钮, 并且设置为满级的层级上
				this.LevelUp.enabled = false;
				this.MaxLevelMask.SetActive(true);
			}
			else{
				// 还没到满级的话,那计算下一级数值的话就可以计算了
				this.LevelUp.enabled = true;
				this.MaxLevelMask.SetActive(false);
				int nextValueID = level + 1;
				int nextStringID = GetMaxBeastID(nextValueID);
				Next.ChangeStringID(nextStringID);	
				SetButtonStateCandy(levelUpCost);
			}
		}
	}

	public override void InitializeButton()
	{
	  this.LevelUp.OnClickAsObservable().First().Repeat().Subscribe(_ => {
	    UserProperty.RequestCreateLevelUp(TypeValue);
	    ReloadLevelInfo();
	  });
	}

	public override void SetItemType(eLobbyStatus type){
		TypeValue = eLobbyStatus.CreatorUpgrade;
		Icon.sprite = App.Instance.UIElements.CreateIconDic[TypeValue];
	}

	public override void InitializeStrings()
	{
		// 重载用的方法就先这么用
		GameData gameData = GameHost.GameDB;
		// The next beast name is set only when the next level has an entry, so at the top level
		// Next keeps its earlier text. This override does not call the base, so name, description
		// and status-name texts are not set here.
		int desValue = UserProperty.LobbyFuncLevel[TypeValue].Value + 1;
		if(gameData.CreatorUpgradeDic.ContainsKey(desValue)){
			// 如果未满级
			int nextID = GetMaxBeastID(desValue);
			Next.ChangeStringID(nextID);
		}

		StatusValue.ChangeStringID(1); // 反正就只会是1台
	}

	private int GetMaxBeastID(int lv){
		GameData gameData = GameHost.GameDB;
		// Example: an entry whose BeastID is 12 gives 120 plus DeafaultNewBeastID.
		return gameData.CreatorUpgradeDic[lv].BeastID * 10 + 
			gameData.DeafaultNewBeastID;
	}

	protected override void ReloadLevelInfo()
	{
		// 在创造Feature那部分不需要读取这个
	}
}
