/*
 * Builds one quest row per eQuest value from a template. Each row is marked as candy unless it is
 * listed in MeatRewardQuest, then initialized. The template is hidden and a reload is subscribed
 * to the level-up window's close. ReloadInfo shows rows whose unlock level the account has
 * reached. A row that turns active from inactive gets its emphasis object, and QuestEmphasis plays
 * once per reload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIQuest
{
    public Dictionary<eQuest, UIQuestItem> ItemDic = new Dictionary<eQuest, UIQuestItem>();

    public void Initialize()
    {
        var prefab = GameHost.Bind.Lobby.QuestItem;

        var questEnum = Enum.GetValues(typeof(eQuest));
        foreach( eQuest quest in questEnum )
        {
            var obj = GameObjectCreator.MakeBro(prefab.gameObject);
            var elem = obj.GetComponent<UIQuestItem>();
            ItemDic.Add( quest, elem );
        }

        var candyKeyList = GameHost.GameDB.MeatRewardQuest;

        foreach( var item in ItemDic )
        {
            // IsCandy is the inverse of being listed among the meat reward quests.
            item.Value.IsCandy = !candyKeyList.Contains(item.Key);

            item.Value.Initialize( item.Key );
        }

        prefab.gameObject.SetActive( false );

        // Account level changes reach the quest list through this subscription to the static close
        // broadcast.
        UILevelAccountWindow.OnCloseWindow.Subscribe(() => { ReloadInfo(); });

        ReloadInfo();
    }

    public void ReloadInfo()
    {
        var userLv = UserProperty.AccountLevel.Value;
        var activeLvDic = GameHost.GameDB.QuestActiveDic;

        var eRewardEvent = false;

        foreach( var item in ItemDic )
        {
            if( userLv >= activeLvDic[item.Key] )
            {
                // A row that is currently inactive but now qualifies counts as newly unlocked.
                if( !item.Value.gameObject.activeSelf ) // 初回のみ処理
                {
                    item.Value.EmphasisObj.SetActive(true);
                    eRewardEvent = true;
                }

                item.Value.gameObject.SetActive(true);
                item.Value.IsActiveQuest = true;

                item.Value.ReloadInfo();
            }
            else
            {
                item.Value.IsActiveQuest = false;
                item.Value.gameObject.SetActive(false);
            }
        }

        // Plays once, however many rows were unlocked in this reload.
        if( eRewardEvent ) { GameHost.Bind.Lobby.QuestEmphasis.Play(); }
    }
}
