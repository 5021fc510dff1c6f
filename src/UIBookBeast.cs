/*
 * Builds the beast book from the database key list. Each key whose last digit is not 1 gets a
 * cloned element with two item slots, keyed by that key and key + 1, and one reward button keyed
 * by that key. Items and rewards are then initialized, and the rewards are reparented in ascending
 * key order. Finally the template is hidden and ReloadInfo refreshes everything from user state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIBookBeast
{
    public Dictionary<int, UIBookBeastItem> ItemDic = new Dictionary<int, UIBookBeastItem>();
    public Dictionary<int, UIBookBeastReward> RewardButtonDic = new Dictionary<int, UIBookBeastReward>();

    public void Initialize()
    {
        var prefab = GameHost.Bind.Lobby.BookBeastElement;
        var keyIDList = GameHost.GameDB.BeastKeyIDList;

        for( int i = 0; i < keyIDList.Count; ++i )
        {
            var key = keyIDList[i];
            // Keys ending in 1 are skipped because they are already filled as the right slot of
            // the key before them. For example, 1000010 creates slots 1000010 and 1000011.
            // Dictionary.Add throws if two kept keys produce the same slot key.
            if( key % 10 == 1 ) { continue; }

            var obj = GameObjectCreator.MakeBro( prefab.gameObject );
            var elem = obj.GetComponent<UIBookBeastElement>();
            elem.Initialize();

            ItemDic.Add( key,     elem.ItemLeft );
            ItemDic.Add( key + 1, elem.ItemRight );
            RewardButtonDic.Add( key, elem.Reward );
        }

        foreach( var item in ItemDic ) { item.Value.Initialize( item.Key ); }

        // 昇順
        foreach( var reward in RewardButtonDic ) { reward.Value.Initialize( reward.Key ); }

        // Dictionary order is not relied on here; the keys are copied and sorted so that
        // ChangeMaster runs in ascending key order.
        var rewardKeyList = new List<int>(RewardButtonDic.Keys);
        rewardKeyList.Sort( (k1,k2) => k1.CompareTo(k2) );

        for( int i = 0; i < rewardKeyList.Count; ++i )
        {
            var key = rewardKeyList[i];

            // Each ChangeMaster call moves the reward under its master parent, where it becomes
            // the last child, so the call order fixes the on-screen order.
            RewardButtonDic[key].ChangeMaster();
        }

        // The template is hidden only after all clones exist, so cloning still copies the active
        // template.
        prefab.gameObject.SetActive( false );

        ReloadInfo();
    }

    public void ReloadInfo()
    {
        foreach( var item in ItemDic ) { item.Value.ReloadInfo( item.Key ); }

        foreach( var reward in RewardButtonDic ) { reward.Value.ReloadInfo( reward.Key ); }
    }
}
