/*
 * Decides at each stage whether a supply box appears and what it holds. Initialize creates one
 * BattleSupplyBox under the item box parent and builds a table that maps each box type to an item
 * executor, a sound name and an open effect; it must run before PrepareSupplyBox. PrepareSupplyBox
 * rolls whether the box is active, derives gold rewards from the wreck generator, and picks a type
 * by weighted random over the game DB chances. For the Ads type it also picks a second item from
 * four non-ads types. getItemInfo packs the per-type amounts and an effect-and-sound callback into
 * the info passed to the executor's Initialize.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// This is the data handed to an item executor's Initialize. Which amount fields are set depends on
/// the box type, as chosen in getItemInfo; fields left unset stay at their default of 0.
/// </summary>
public class SupplyBoxItemInfo
{
    /// <summary>
    /// This is built in getItemInfo and plays the given sound name, then spawns the given effect at
    /// the given position. It uses only its arguments, not the other fields of this object.
    /// </summary>
    public Action<eSFX_Priority, string, FXDestroySelf, Vector3> PlayOpenFXAndSFX;

    public Transform SupplyBoxTrans;
    public string StrSoundName;
    public FXDestroySelf OpenFX;
    public long TouchedItemGetAmount;
    /// <summary>
    /// Only the two heal types set this, to 0.25 and 1.
    /// </summary>
    public float TouchedDemicalAmount;
    public int ItemIconCount;
}

public class BattleSupplyBoxGenerator
{ 
    GameObject prefab;
    BattleSupplyBox supplyBox;
    Transform itemBoxParent;

    /// <summary>
    /// Both values are recomputed by calculateCurStageGoldAmount just before each pick, and
    /// getItemInfo copies them into the Gold and SuperGold infos.
    /// </summary>
    long touchedGoldAmount;
    long touchedSuperGoldAmount;
    
    private class SupplyBoxInfo
    {
        /// <summary>
        /// The executor instance is created once per type and is reused, so picking the same type
        /// again reinitializes that same object with a new info.
        /// </summary>
        public SupplyBoxInfo( ISupplyBoxItem executor, string sfxName, FXDestroySelf openFX )
        {
            sfxFileName = sfxName;
            boxOpenFX = openFX;
            boxItemExecutor = executor;
        }

        public string sfxFileName { get; private set; }
        public FXDestroySelf boxOpenFX { get; private set; }
        public ISupplyBoxItem boxItemExecutor { get; private set; }
    }

    Dictionary<eSupplyBoxType, SupplyBoxInfo> supplyBoxInfos;

    public void Initialize()
    {
        prefab = App.Instance.FXElements.BattleSupplyBox.gameObject;
        itemBoxParent = GameHost.Bind.Battle.ItemBoxParent;
        
        // The null checks let Initialize run more than once while keeping the existing box and
        // table.
        if ( supplyBox == null )
        {
            var info = GameObjectCreator.Instantiate( prefab, Vector3.zero, itemBoxParent );
            supplyBox = info.GetComponent<BattleSupplyBox>();
            supplyBox.Initialize();
        }

        if ( supplyBoxInfos == null )
        {
            supplyBoxInfos = new Dictionary<eSupplyBoxType, SupplyBoxInfo>()
            {
                { eSupplyBoxType.Gold,
                new SupplyBoxInfo( new SupplyBoxItem_Gold(),
                "Battle_SupplyBox_Gold", App.Instance.FXElements.SupplyBoxOpen_GoldFX ) },

                { eSupplyBoxType.SuperGold,
                new SupplyBoxInfo( new SupplyBoxItem_Gold(),
                "Battle_SupplyBox_SuperGold", App.Instance.FXElements.SupplyBoxOpen_SuperGoldFX ) },

                { eSupplyBoxType.Meat, new SupplyBoxInfo( new SupplyBoxItem_Meat(),
                "Battle_SupplyBox_Meat", App.Instance.FXElements.SupplyBoxOpen_MeatFX ) },

                { eSupplyBoxType.Candy, new SupplyBoxInfo( new SupplyBoxItem_Candy(),
                "Battle_SupplyBox_Candy", App.Instance.FXElements.SupplyBoxOpen_CandyFX ) },

                { eSupplyBoxType.Meteo, new SupplyBoxInfo( new SupplyBoxItem_Meteo(),
                "Battle_SupplyBox_Meteo", App.Instance.FXElements.SupplyBoxOpen_MeteorFX ) },

                { eSupplyBoxType.BeastHeal, new SupplyBoxInfo( new SupplyBoxItem_Heal(),
                "Battle_SupplyBox_Heal", App.Instance.FXElements.SupplyBoxOpen_HealFX ) },

                { eSupplyBoxType.BeastSuperHeal, new SupplyBoxInfo( new SupplyBoxItem_Heal(),
                "Battle_SupplyBox_SuperHeal", App.Instance.FXElements.SupplyBoxOpen_SuperHealFX ) },

                { eSupplyBoxType.SpeedUp, new SupplyBoxInfo( new SupplyBoxItem_SpeedUp(),
                "Battle_SupplyBox_SpeedUp", App.Instance.FXElements.SupplyBoxOpen_SpeedUpFX ) },

                { eSupplyBoxType.Ads, new SupplyBoxInfo( new SupplyBoxItem_Ads(),
                "Battle_SupplyBox_Ads2", App.Instance.FXElements.SupplyBoxOpen_AdsWatchFX ) },
            };
        }
    }

    /// <summary>
    /// This is the upper bound of the roll when every type, Ads included, can be picked.
    /// </summary>
    float itemBoxChanceSum
    {
        get
        {
            float sum = GameHost.GameDB.SupplyBoxItemChanceDic.Values.Sum();
            return sum;
        }
    }

    float itemBoxChanceSumWithoutAds
    {
        get
        {
            var gameDB = GameHost.GameDB;
            // Keys are filtered from what the dictionary holds, so a type missing from the DB adds
            // nothing to this sum.
            var keysWithoutAds = gameDB.SupplyBoxItemChanceDic.Keys.Where( key => key == eSupplyBoxType.BeastHeal || key == eSupplyBoxType.BeastSuperHeal || key == eSupplyBoxType.Meteo || key == eSupplyBoxType.SpeedUp ).ToArray();
            float sum = 0;

            foreach ( var key in keysWithoutAds )
            {
                sum += gameDB.SupplyBoxItemChanceDic[key];
            }
            
            return sum;
        }
    }

    public void PrepareSupplyBox()
    {
        // An inactive stage only calls Initialize on the box and skips all picking, so the gold
        // fields keep their previous values.
        if ( ! isActiveCurStage() )
        {
            supplyBox.Initialize();
            return;
        }
        else
        {
            // This must run before randomChoiceItem, because getItemInfo reads the freshly
            // computed gold amounts.
            calculateCurStageGoldAmount();
            ISupplyBoxItem item = randomChoiceItem();

            ISupplyBoxItem subItem = null;
            // Only the Ads box gets a sub item, drawn from the four non-ads types, so it can never
            // be another Ads box.
            if ( item is SupplyBoxItem_Ads )
            {
                subItem = subRandomChoiceItem();
            }

            supplyBox.prepareAppear( item, subItem );
        }
    }

    public void ListenToStageChangeEvent()
    {
        PrepareSupplyBox();
    }

    void calculateCurStageGoldAmount()
    {
        long curStageTotalGold = GameHost.BattleWreckGenerator.GetCrackTotalGoldByWreck();

        // The integer Random.Range excludes its upper bound, so the multiplier is 2, 3 or 4. A
        // stage total of 1000 gives 2000 to 4000 gold, while SuperGold always gives 20000.
        touchedGoldAmount = curStageTotalGold * UnityEngine.Random.Range( 2, 5 );
        touchedSuperGoldAmount = curStageTotalGold * 20L;
    }

    bool isActiveCurStage()
    {
        // Stage 1 never shows a supply box.
        if ( UserProperty.CurrentStage.Value == 1 )
        {
            return false;
        }

        float curProbability = UnityEngine.Random.value;
        float maxTestProbability = GameHost.GameDB.GetSupplyBoxActiveProbability();

        // Random.value lies in 0 to 1, so a DB probability of 0.3 activates the box on roughly 30
        // percent of stages.
        return ( curProbability < maxTestProbability );
    }

    ISupplyBoxItem subRandomChoiceItem()
    {
        eSupplyBoxType choicedItemType = eSupplyBoxType.Meat;
        var itemChanceWithoutAdsDic = getItemChanceWithoutAdsDic();
        choicedItemType = pickItem( itemBoxChanceSumWithoutAds, itemChanceWithoutAdsDic );
            

        SupplyBoxItemInfo info = getItemInfo( choicedItemType );

        ISupplyBoxItem choicedItem = supplyBoxInfos[choicedItemType].boxItemExecutor;
        choicedItem.Initialize( info );

        return choicedItem;
    }

    ISupplyBoxItem randomChoiceItem()
    {
        eSupplyBoxType choicedItemType = eSupplyBoxType.Meat;
        // Once the ads popup flag is set, only the four heal, meteo and speed-up types can come
        // up; Gold, SuperGold, Meat, Candy and Ads are all excluded.
        if ( GameHost.GameDB.IsOpenedSupplyBoxAdsPopup )
        {
            var itemChanceWithoutAdsDic = getItemChanceWithoutAdsDic();
            choicedItemType = pickItem( itemBoxChanceSumWithoutAds, itemChanceWithoutAdsDic );
        }
        else
        {
            choicedItemType = pickItem( itemBoxChanceSum, GameHost.GameDB.SupplyBoxItemChanceDic );
        }

        SupplyBoxItemInfo info = getItemInfo( choicedItemType );

        ISupplyBoxItem choicedItem = supplyBoxInfos[choicedItemType].boxItemExecutor;
        choicedItem.Initialize( info );

        return choicedItem;
    }
    
    Dictionary<eSupplyBoxType, float> getItemChanceWithoutAdsDic()
    {
        var noAdsKeys = new eSupplyBoxType[4]{ eSupplyBoxType.BeastHeal, eSupplyBoxType.BeastSuperHeal, eSupplyBoxType.Meteo, eSupplyBoxType.SpeedUp };
        var itemChanceDic = new Dictionary<eSupplyBoxType, float>();

        foreach ( var key in noAdsKeys )
        {
            // Each of the four keys must be present in the DB chance dictionary, or the indexer
            // throws.
            itemChanceDic.Add( key, GameHost.GameDB.SupplyBoxItemChanceDic[key] );
        }

        return itemChanceDic;
    }

    /// <summary>
    /// This is a weighted pick over running sums. With chances Gold 50, Meat 30 and Candy 20, a max
    /// of 100 and a roll of 0.6, the value is 60: the sum reaches 50 (no), then 80 (yes), so the
    /// result is Meat. Dictionary enumeration order decides which range each key owns. A value
    /// above the final sum, which float rounding can cause at the very top, returns Meat.
    /// </summary>
    eSupplyBoxType pickItem( float maxPick, Dictionary<eSupplyBoxType, float> supplyBoxItemChanceDic )
    {
        eSupplyBoxType pickedType = eSupplyBoxType.Meat;
        float pickedProbabilityNum = UnityEngine.Random.value * maxPick;
        float curProbabilitySum = 0;

        foreach ( var itemType in supplyBoxItemChanceDic )
        {
            curProbabilitySum += itemType.Value;
            if ( pickedProbabilityNum <= curProbabilitySum )
            {
                pickedType = itemType.Key;
                break;
            }
        }

        return pickedType;
    }

    SupplyBoxItemInfo getItemInfo( eSupplyBoxType type )
    {
        var itemInfo = supplyBoxInfos[type];

        SupplyBoxItemInfo itemResult = new SupplyBoxItemInfo();
        itemResult.SupplyBoxTrans = supplyBox.transform;
        itemResult.StrSoundName = itemInfo.sfxFileName;
        itemResult.OpenFX = itemInfo.boxOpenFX;
        // The callback is stored with the info, so the executor decides when the sound and effect
        // play and at which position.
        itemResult.PlayOpenFXAndSFX = (eSFX_Priority sfxPriority, string soundName, FXDestroySelf openFX, Vector3 supplyBoxPos) =>
        {
            App.Instance.Sound.Fx.Play( sfxPriority, soundName );
            GameHost.PlayFX( openFX.gameObject, supplyBoxPos );
        };

        switch ( type )
        {
        // The icon counts below are independent of the amounts. Meat draws 5 to 15 icons and Candy
        // 8 to 20, since the integer Random.Range excludes its maximum.
        case eSupplyBoxType.Gold:
            itemResult.TouchedItemGetAmount = touchedGoldAmount;
            itemResult.ItemIconCount = 8;
            break;

        case eSupplyBoxType.SuperGold:
            itemResult.TouchedItemGetAmount = touchedSuperGoldAmount;
            itemResult.ItemIconCount = 17;
            break;

        case eSupplyBoxType.Meat:
            itemResult.TouchedItemGetAmount = 1;
            itemResult.ItemIconCount = UnityEngine.Random.Range( 5, 16 );
            break;

        case eSupplyBoxType.Candy:
            itemResult.TouchedItemGetAmount = 1;
            itemResult.ItemIconCount = UnityEngine.Random.Range( 8, 21 );
            break;

        // The heal types set only the fractional amount. Meteo and SpeedUp have no case, so both
        // of their amounts stay 0.
        case eSupplyBoxType.BeastHeal:
            itemResult.TouchedDemicalAmount = 0.25f;
            break;

        case eSupplyBoxType.BeastSuperHeal:
            itemResult.TouchedDemicalAmount = 1f;
            break;

        case eSupplyBoxType.Ads:
            // The Ads box amount comes from the DB ad candy value rather than from stage gold.
            itemResult.TouchedItemGetAmount = GameHost.GameDB.GetSupplyBoxADCandy();
            break;
        }

        return itemResult;
    }
}
