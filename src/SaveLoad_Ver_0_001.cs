/*
 * Copies the game's persistent player state from the static UserProperty store into a flat
 * key/value dictionary and writes it back from a deserialized one. Save adds one entry per
 * eDataKey, turning IntEnc dictionaries into plain int dictionaries through toSaveableObject and
 * wrapping other values with their Value or Get...Data helpers. Load receives string keys and runs
 * the private load helpers in a fixed sequence, each one looking up its entries by the eDataKey
 * name and converting the values back to the property types. Most keys are required, and only the
 * auto-union, auto-create and purchased-package keys are checked before use.
 */
using System;
using System.Collections.Generic;

public class SaveLoad_Ver_0_001 : ISaveLoadByVersion
{
    public SaveLoad_Ver_0_001()
    {
    }

	/// <summary>
	/// Save fills the caller's dictionary with Dictionary.Add, which throws ArgumentException on a
	/// key that is already present, so it must get a dictionary that holds none of these keys yet.
	/// The enum keys added here come back to Load as strings, so whatever serializes this
	/// dictionary must write each key as its enum name.
	/// </summary>
	public void Save(Dictionary<UserProperty.eDataKey, object> wholeSaveData)
	{
		// Lobby Status
		wholeSaveData.Add(UserProperty.eDataKey.Lobby_FuncLevel, toSaveableObject(UserProperty.LobbyFuncLevel));
		wholeSaveData.Add(UserProperty.eDataKey.Lobby_CreatorStack, UserProperty.CreatorStack.Value);
		
		// Beast
		wholeSaveData.Add(UserProperty.eDataKey.Beast_BeastLobby, UserProperty.GetBeastInLobbyData());
		wholeSaveData.Add(UserProperty.eDataKey.Beast_BeastSlots, UserProperty.GetBeastSlotData());
		wholeSaveData.Add(UserProperty.eDataKey.Beast_BeastFirmKnown, UserProperty.BeastKnownDic);
		wholeSaveData.Add(UserProperty.eDataKey.Beast_BeastFirmLevel, toSaveableObject(UserProperty.BeastLevel));
		wholeSaveData.Add(UserProperty.eDataKey.Property_BeastLastSerial, UserProperty.SerialBeast);
		
		// Property
		wholeSaveData.Add(UserProperty.eDataKey.Property_Gold, UserProperty.Gold.Value);
		wholeSaveData.Add(UserProperty.eDataKey.Property_Candy, UserProperty.Candy.Value);
		wholeSaveData.Add(UserProperty.eDataKey.Property_Meat, UserProperty.Meat.Value);
		wholeSaveData.Add(UserProperty.eDataKey.Property_PurchasedPackage, UserProperty.PurchasedPackages);
		wholeSaveData.Add(UserProperty.eDataKey.Property_RemoveAD, UserProperty.BuyRemoveAD);
		wholeSaveData.Add(UserProperty.eDataKey.Property_Tutorial, UserProperty.Tutorial);
		
		// Score
		wholeSaveData.Add(UserProperty.eDataKey.Score_CurrentStage, UserProperty.CurrentStage.Value);
		wholeSaveData.Add(UserProperty.eDataKey.Score_CompositeCount, UserProperty.CompositeCount.Value);
		
		// Time
		wholeSaveData.Add(UserProperty.eDataKey.Time_SavedTime, UserProperty.LastSavedTime);
		wholeSaveData.Add(UserProperty.eDataKey.Time_LastBackupedTime, UserProperty.LastBackupedTime);
		
		// Option
		wholeSaveData.Add(UserProperty.eDataKey.Option_BackupSlot, UserProperty.BackupSlot);
		
		wholeSaveData.Add(UserProperty.eDataKey.Battle_FuncLevel, toSaveableObject(UserProperty.BattleFuncLevel));
		
		wholeSaveData.Add(UserProperty.eDataKey.Invent_Level, UserProperty.GetInventLevelData());
		
		wholeSaveData.Add(UserProperty.eDataKey.Quest_Level, toSaveableObject(UserProperty.QuestLevel));
		
		wholeSaveData.Add(UserProperty.eDataKey.Lobby_OverClockRemainTime, UserProperty.OverClockRemainTime);
		wholeSaveData.Add(UserProperty.eDataKey.Lobby_OverClockExecuteCount, UserProperty.OverClockExecuteCount.Value);
		
		wholeSaveData.Add(UserProperty.eDataKey.Lobby_ActiveAutoUnion, UserProperty.ActiveAutoUnion);
		wholeSaveData.Add(UserProperty.eDataKey.Lobby_ActiveAutoCreate, UserProperty.ActiveAutoCreate);
		
		wholeSaveData.Add(UserProperty.eDataKey.Beast_BookRewardPayRecord, UserProperty.BeastBookRewardPayRecord);
		wholeSaveData.Add(UserProperty.eDataKey.Beast_BeastGoldPerMinute, UserProperty.BeastGoldPerMinute);
		wholeSaveData.Add(UserProperty.eDataKey.Beast_SummonCount, UserProperty.BeastSummonCount.Value);
		wholeSaveData.Add(UserProperty.eDataKey.Beast_UnionCount, UserProperty.BeastUnionCount.Value);
		
		wholeSaveData.Add(UserProperty.eDataKey.Equip_UnlockInventSlotCount, UserProperty.EquipUnlockInvenSlotCount.Value);
		wholeSaveData.Add(UserProperty.eDataKey.Equip_EquipList, UserProperty.GetEquipListData());
		wholeSaveData.Add(UserProperty.eDataKey.Equip_LastCookTotalTime, UserProperty.EquipLastCookTotalTime);
		wholeSaveData.Add(UserProperty.eDataKey.Equip_LootCount, UserProperty.EquipLootCount.Value);
		wholeSaveData.Add(UserProperty.eDataKey.Equip_CookCount, UserProperty.EquipCookCount.Value);
		
		wholeSaveData.Add(UserProperty.eDataKey.Score_MaxClearStage, UserProperty.MaxClearStage.Value);
		wholeSaveData.Add(UserProperty.eDataKey.Score_UseSupportFireCount, UserProperty.UseSupportFireCount.Value);
		
		wholeSaveData.Add(UserProperty.eDataKey.Score_AccountEXP, UserProperty.AccountEXP);
		wholeSaveData.Add(UserProperty.eDataKey.Score_StackedAccountEXP, UserProperty.StackedAccountEXP);
		wholeSaveData.Add(UserProperty.eDataKey.Score_AccountLevel, UserProperty.AccountLevel.Value);
		// Both queues are saved as arrays, and loadScore re-enqueues them in list order.
		wholeSaveData.Add(UserProperty.eDataKey.Score_AccountLevelUpQueue, UserProperty.AccountLevelUpQueue.ToArray());
		wholeSaveData.Add(UserProperty.eDataKey.Score_NewBeastQueue, UserProperty.NewBeastQueue.ToArray());
		wholeSaveData.Add(UserProperty.eDataKey.Score_BossClearInfo, UserProperty.GetBossClearInfosData());
		
		wholeSaveData.Add(UserProperty.eDataKey.Time_ShopSpeedBuffFinishTime, UserProperty.ShopSpeedBuffFinishTime);
		
		wholeSaveData.Add(UserProperty.eDataKey.Time_CoolTimeFinishDic, UserProperty.CoolTimeFinishDic);
		
		// Etc
		wholeSaveData.Add(UserProperty.eDataKey.SaveFileVersion, BuildInfo.BundleVersion);
	}
	
	/// <summary>
	/// Load does not clear the collections it appends to, such as BeastInLobby, EquipList, the two
	/// queues and PurchasedPackages, so any entries they already hold remain ahead of the loaded
	/// ones. A required key that is absent makes the dictionary indexer throw KeyNotFoundException,
	/// and helpers that have already run keep the values they assigned.
	/// </summary>
	public void Load(Dictionary<string, object> wholeLoadData)
	{
		// Lobby
		loadLobby(wholeLoadData);
		
		// Beast
		loadBeast(wholeLoadData);
		
		// Equip
		loadEquip(wholeLoadData);

		// Property
		loadProperty(wholeLoadData);
		
		// Score
		loadScore(wholeLoadData);
		
		// Time
		loadTime(wholeLoadData);
		
		// Option
		loadOption(wholeLoadData);
		
		// Etc
		loadEtc(wholeLoadData);
	}
	
	/// <summary>
	/// Each level table is read by looping over every value of its enum, so the saved dictionary
	/// needs an entry under every enum name. A name stored for a value the enum no longer has is
	/// ignored.
	/// </summary>
	private static void loadLobby(Dictionary<string, object> dataDic)
	{
		var funcLevel = (Dictionary<string, object>)dataDic[UserProperty.eDataKey.Lobby_FuncLevel.ToString()];
		foreach (var lobbyItem in Enum.GetValues(typeof(eLobbyStatus)))
		{
			// Convert.ToInt32 accepts whatever numeric type the deserializer produced, for example
			// a long or a double, and writes it into the existing IntEnc rather than replacing
			// that entry.
			UserProperty.LobbyFuncLevel[(eLobbyStatus)lobbyItem].Value = Convert.ToInt32(funcLevel[lobbyItem.ToString()]);
		}

		var battleLevel = (Dictionary<string, object>)dataDic[UserProperty.eDataKey.Battle_FuncLevel.ToString()];
		foreach (var battleItem in Enum.GetValues(typeof(eBattleItem)))
		{
			UserProperty.BattleFuncLevel[(eBattleItem)battleItem].Value = Convert.ToInt32(battleLevel[battleItem.ToString()]);
		}

		var inventLevel = (Dictionary<string, object>)dataDic[UserProperty.eDataKey.Invent_Level.ToString()];
		foreach (var invent in Enum.GetValues(typeof(eInvent)))
		{
			// Each invent entry is itself a dictionary of Type, Level and LastLevelUpTime, keyed
			// by the eInventData names.
			var inventData = (Dictionary<string, object>)inventLevel[invent.ToString()];
			UserInventData userData = new UserInventData((eInvent)invent);
			// The constructor gets the loop's enum value, then Type is overwritten by the stored
			// enum name parsed with Enum.Parse, so the stored string must be a valid eInvent name.
			userData.Type = (eInvent)Enum.Parse(typeof(eInvent), (string)inventData[UserProperty.eInventData.Type.ToString()]);
			userData.Level = Convert.ToInt32(inventData[UserProperty.eInventData.Level.ToString()]);
			userData.LastLevelUpTime = Convert.ToDateTime(inventData[UserProperty.eInventData.LastLevelUpTime.ToString()]);

			// Unlike the other level tables, this one replaces the whole entry with a new
			// UserInventData.
			UserProperty.InventLevel[(eInvent)invent] = userData;
		}

		var questLevel = (Dictionary<string, object>)dataDic[UserProperty.eDataKey.Quest_Level.ToString()];
		foreach (var quest in Enum.GetValues(typeof(eQuest)))
		{
			UserProperty.QuestLevel[(eQuest)quest].Value = Convert.ToInt32(questLevel[quest.ToString()]);
		}

		var stack = Convert.ToInt32(dataDic[UserProperty.eDataKey.Lobby_CreatorStack.ToString()]);
		UserProperty.CreatorStack.Value = stack;
		
		var overClockRemainTime = Convert.ToDouble(dataDic[UserProperty.eDataKey.Lobby_OverClockRemainTime.ToString()]);
		UserProperty.OverClockRemainTime = overClockRemainTime;

		var overClockExecuteCount = Convert.ToInt32(dataDic[UserProperty.eDataKey.Lobby_OverClockExecuteCount.ToString()]);
		UserProperty.OverClockExecuteCount.Value = overClockExecuteCount;
		
		var bookRewardPayRecord = (Dictionary<string, object>)dataDic[UserProperty.eDataKey.Beast_BookRewardPayRecord.ToString()];
		// Keys come back as strings and are parsed as ints, so a stored "3" becomes record 3.
		foreach (var record in bookRewardPayRecord)
		{
			var type = Convert.ToInt32(record.Key);
			var isPay = Convert.ToBoolean(record.Value);
 
			UserProperty.BeastBookRewardPayRecord[type] = isPay;
		}
		
		var earnGoldPerMinute = Convert.ToDouble(dataDic[UserProperty.eDataKey.Beast_BeastGoldPerMinute.ToString()]);
		UserProperty.BeastGoldPerMinute = earnGoldPerMinute;
		
		// auto info
		if (dataDic.ContainsKey(UserProperty.eDataKey.Lobby_ActiveAutoUnion.ToString()))
		{
			var isOn = Convert.ToBoolean(dataDic[UserProperty.eDataKey.Lobby_ActiveAutoUnion.ToString()]);
            UserProperty.ActiveAutoUnion = isOn;
		}
		
		if (dataDic.ContainsKey(UserProperty.eDataKey.Lobby_ActiveAutoCreate.ToString()))
		{
			var isOn = Convert.ToBoolean(dataDic[UserProperty.eDataKey.Lobby_ActiveAutoCreate.ToString()]);
            UserProperty.ActiveAutoCreate = isOn;
		}
	}
	
	private static void loadBeast(Dictionary<string, object> dataDic)
	{
		// All four beast containers are fetched first, so a missing one throws before any beast is
		// added.
		var beastInLobby = (List<object>)dataDic[UserProperty.eDataKey.Beast_BeastLobby.ToString()];
		var beastSlots = (Dictionary<string, object>)dataDic[UserProperty.eDataKey.Beast_BeastSlots.ToString()];
		var beastKnown = (Dictionary<string, object>)dataDic[UserProperty.eDataKey.Beast_BeastFirmKnown.ToString()];
		var beastLevel = (Dictionary<string, object>)dataDic[UserProperty.eDataKey.Beast_BeastFirmLevel.ToString()];
		
		for (int i = 0; i < beastInLobby.Count; i++)
		{
			var beastData = (Dictionary<string, object>)beastInLobby[i];
			// IsLock is unboxed with a direct (bool) cast, so the stored value must already be a
			// boolean here. The slot path below uses Convert.ToBoolean instead.
			BeastData loadBeastData = new BeastData(Convert.ToInt32(beastData[UserProperty.eBeast.ID.ToString()]), Convert.ToUInt64(beastData[UserProperty.eBeast.Serial.ToString()]), (bool)beastData[UserProperty.eBeast.IsLock.ToString()], Convert.ToSingle(beastData[UserProperty.eBeast.Stamina.ToString()]));
			var lobbyGridX = Convert.ToInt32(beastData[UserProperty.eBeast.LobbyGridX.ToString()]);
			var lobbyGridY = Convert.ToInt32(beastData[UserProperty.eBeast.LobbyGridY.ToString()]);
			// The grid position is not a constructor argument, so it is set on the new object
			// before that object is added to BeastInLobby.
			loadBeastData.SetGrid(lobbyGridX, lobbyGridY);
			UserProperty.BeastInLobby.Add(loadBeastData);
		}

		foreach (var slot in beastSlots)
		{
			var beastData = (Dictionary<string, object>)slot.Value;
			BeastData loadBeastData = new BeastData(Convert.ToInt32(beastData[UserProperty.eBeast.ID.ToString()]), Convert.ToUInt64(beastData[UserProperty.eBeast.Serial.ToString()]), Convert.ToBoolean(beastData[UserProperty.eBeast.IsLock.ToString()]), Convert.ToSingle(beastData[UserProperty.eBeast.Stamina.ToString()]));
			// The slot index comes from the string key, so an entry saved under "2" goes into slot
			// 2.
			var slotIndex = Convert.ToInt32(slot.Key);
			UserProperty.BeastSlots.Add(slotIndex, loadBeastData);
		}

		foreach (var known in beastKnown)
		{
			var index = Convert.ToInt32(known.Key);
			var isKnow = Convert.ToBoolean(known.Value);

			UserProperty.BeastKnownDic[index] = isKnow;
		}

		foreach (var level in beastLevel)
		{
			var beastID = Convert.ToInt32(level.Key);
			var currentLevel = Convert.ToInt32(level.Value);
			// Levels are written into the Value of existing BeastLevel entries, keyed by the
			// parsed beast ID.
			UserProperty.BeastLevel[beastID].Value = currentLevel;
		}
		
		// The summon and union counters are read as UInt64, matching their Value type.
		var summonCount = Convert.ToUInt64(dataDic[UserProperty.eDataKey.Beast_SummonCount.ToString()]);
		UserProperty.BeastSummonCount.Value = summonCount;
		var unionCount = Convert.ToUInt64(dataDic[UserProperty.eDataKey.Beast_UnionCount.ToString()]);
		UserProperty.BeastUnionCount.Value = unionCount;
	}
	
	private static void loadEquip(Dictionary<string, object> dataDic)
	{
		var equipUnlockInventSlot = Convert.ToInt32(dataDic[UserProperty.eDataKey.Equip_UnlockInventSlotCount.ToString()]);
		UserProperty.EquipUnlockInvenSlotCount.Value = equipUnlockInventSlot;

		// Each equipment entry is a dictionary with ID, Level and Place, and becomes one new
		// EquipData appended to EquipList.
		var equipList = (List<object>)dataDic[UserProperty.eDataKey.Equip_EquipList.ToString()];
		for (int i = 0; i < equipList.Count; i++)
		{
			var equipData = (Dictionary<string, object>)equipList[i];
			
			var index = Convert.ToInt32(equipData[UserProperty.eEquip.ID.ToString()]);
			var level = Convert.ToInt32(equipData[UserProperty.eEquip.Level.ToString()]);
			var placeIndex = Convert.ToInt32(equipData[UserProperty.eEquip.Place.ToString()]);
			
			EquipData loadEquipData = new EquipData(index, level, placeIndex);
			
			UserProperty.EquipList.Add(loadEquipData);
		}
		
		var lastTotalTime = Convert.ToDouble(dataDic[UserProperty.eDataKey.Equip_LastCookTotalTime.ToString()]);
		UserProperty.EquipLastCookTotalTime = lastTotalTime;
		
		var equipLootCount = Convert.ToUInt64(dataDic[UserProperty.eDataKey.Equip_LootCount.ToString()]);
		UserProperty.EquipLootCount.Value = equipLootCount;
		var cookCount = Convert.ToUInt64(dataDic[UserProperty.eDataKey.Equip_CookCount.ToString()]);
		UserProperty.EquipCookCount.Value = cookCount;
	}

	private static void loadScore(Dictionary<string, object> dataDic)
	{
		// Stage and composite counts are read as Int64, while the support-fire count and the
		// account level are read as Int32.
		var currentStage = Convert.ToInt64(dataDic[UserProperty.eDataKey.Score_CurrentStage.ToString()]);
		UserProperty.CurrentStage.Value = currentStage;
		
		var maxClearStage = Convert.ToInt64(dataDic[UserProperty.eDataKey.Score_MaxClearStage.ToString()]);
		UserProperty.MaxClearStage.Value = maxClearStage;
		
		var compositeCount = Convert.ToInt64(dataDic[UserProperty.eDataKey.Score_CompositeCount.ToString()]);
		UserProperty.CompositeCount.Value = compositeCount;
		
		var useSupportFireCount = Convert.ToInt32(dataDic[UserProperty.eDataKey.Score_UseSupportFireCount.ToString()]);
		UserProperty.UseSupportFireCount.Value = useSupportFireCount;
		
		var accountExp = Convert.ToDouble(dataDic[UserProperty.eDataKey.Score_AccountEXP.ToString()]);
		UserProperty.AccountEXP = accountExp;
		
		var stackedAccountExp = Convert.ToDouble(dataDic[UserProperty.eDataKey.Score_StackedAccountEXP.ToString()]);
		UserProperty.StackedAccountEXP = stackedAccountExp;
		
		var accountLevel = Convert.ToInt32(dataDic[UserProperty.eDataKey.Score_AccountLevel.ToString()]);
		UserProperty.AccountLevel.Value = accountLevel;

		// Entries are enqueued from index 0 upward, so the first element of the saved array is the
		// first queued again.
		var accountLevelList = (List<object>)dataDic[UserProperty.eDataKey.Score_AccountLevelUpQueue.ToString()];
		for (int i = 0; i < accountLevelList.Count; ++i)
		{
			var level = Convert.ToInt32(accountLevelList[i]);
			UserProperty.AccountLevelUpQueue.Enqueue(level);
		}
		
		var newBeastList = (List<object>)dataDic[UserProperty.eDataKey.Score_NewBeastQueue.ToString()];
		for (int i = 0; i < newBeastList.Count; ++i)
		{
			var beastId = Convert.ToInt32(newBeastList[i]);
			UserProperty.NewBeastQueue.Enqueue(beastId);
		}

		var bossClearList = (List<object>)dataDic[UserProperty.eDataKey.Score_BossClearInfo.ToString()];
		for (int i = 0; i < bossClearList.Count; ++i)
		{
			var bossClearData = (Dictionary<string, object>)bossClearList[i];
			var stage = Convert.ToInt32(bossClearData[UserProperty.eBossClear.Stage.ToString()]);
			// Entries are matched by stage; a saved stage the container does not hold is ignored.
			var bossClear = UserProperty.BossClearInfos.Find(info => info.Stage == stage);
			if (bossClear != null)
				bossClear.IsClear = Convert.ToBoolean(bossClearData[UserProperty.eBossClear.IsClear.ToString()]);
		}
	}

	private static void loadProperty(Dictionary<string, object> dataDic)
	{
		// All six values are converted before any of them is assigned, so a missing or
		// unconvertible entry throws while these properties are still unchanged.
		var beastLastSerial = Convert.ToUInt64(dataDic[UserProperty.eDataKey.Property_BeastLastSerial.ToString()]);
		var gold = Convert.ToInt64(dataDic[UserProperty.eDataKey.Property_Gold.ToString()]);
		var candy = Convert.ToInt64(dataDic[UserProperty.eDataKey.Property_Candy.ToString()]);
		var meat = Convert.ToInt64(dataDic[UserProperty.eDataKey.Property_Meat.ToString()]);
		var removeAD = Convert.ToBoolean(dataDic[UserProperty.eDataKey.Property_RemoveAD.ToString()]);
		var tutorial = Convert.ToInt32(dataDic[UserProperty.eDataKey.Property_Tutorial.ToString()]);
		
		UserProperty.SerialBeast = beastLastSerial;
		UserProperty.Gold.Value = gold;
		UserProperty.Candy.Value = candy;
		UserProperty.Meat.Value = meat;
		UserProperty.BuyRemoveAD = removeAD;
		UserProperty.Tutorial = tutorial;

		// The package list is optional. When it is present, each entry is converted with
		// Convert.ToString and appended to PurchasedPackages.
		if (dataDic.ContainsKey(UserProperty.eDataKey.Property_PurchasedPackage.ToString()))
		{
			var purchasedPackage = (List<object>) dataDic[UserProperty.eDataKey.Property_PurchasedPackage.ToString()];
			for (int i = 0; i < purchasedPackage.Count; i++)
			{
				var packageName = Convert.ToString(purchasedPackage[i]);
				UserProperty.PurchasedPackages.Add(packageName);
			}
		}
	}
	
	private static void loadTime(Dictionary<string, object> dataDic)
	{
		var lastSavedTime = Convert.ToDateTime(dataDic[UserProperty.eDataKey.Time_SavedTime.ToString()]);
		UserProperty.LastSavedTime = lastSavedTime;
		
		var lastBackupedTime = Convert.ToDateTime(dataDic[UserProperty.eDataKey.Time_LastBackupedTime.ToString()]);
		UserProperty.LastBackupedTime = lastBackupedTime;
		
		var coolTime = (Dictionary<string, object>)dataDic[UserProperty.eDataKey.Time_CoolTimeFinishDic.ToString()];
		// Every eCoolTime name must have a saved date, and each date overwrites the matching
		// finish time.
		foreach (var time in Enum.GetValues(typeof(eCoolTime)))
		{
			var date = Convert.ToDateTime(coolTime[time.ToString()]);
			UserProperty.CoolTimeFinishDic[(eCoolTime) time] = date;
		}

		var shopSpeedBuffFinishTime =
			Convert.ToDateTime(dataDic[UserProperty.eDataKey.Time_ShopSpeedBuffFinishTime.ToString()]);
		UserProperty.ShopSpeedBuffFinishTime = shopSpeedBuffFinishTime;
	}
	
	private static void loadOption(Dictionary<string, object> dataDic)
	{
		var backupSlot = Convert.ToInt32(dataDic[UserProperty.eDataKey.Option_BackupSlot.ToString()]);
		UserProperty.BackupSlot = backupSlot;
	}

	private static void loadEtc(Dictionary<string, object> dataDic)
	{
		// The stored version is parsed as an integer and kept in string form, so a stored 12
		// becomes "12".
		var version = Convert.ToInt32(dataDic[UserProperty.eDataKey.SaveFileVersion.ToString()]);
		UserProperty.LoadedSaveVersion = version.ToString();
	}
	
	#region Value to Number functions
	/// <summary>
	/// Builds a new dictionary with the same keys and each IntEnc's Value, so {A: IntEnc holding 3}
	/// becomes {A: 3}. The source dictionary is left unchanged.
	/// </summary>
	private static Dictionary<T, int> toSaveableObject<T>(Dictionary<T, IntEnc> dic)
	{
		Dictionary<T, int> saveableDic = new Dictionary<T, int>();
		
		foreach (var pair in dic)
		{
			saveableDic.Add(pair.Key, pair.Value.Value);
		}

		return saveableDic;
	}
	#endregion
}
