/*
 * Holds one wreck's stats. The drop values are read from the game database's battle status table
 * on each access, and Prefab is looked up by ID.
 */
using UnityEngine;

public class WreckStatus
{
    public int ID { get; set; }
    public float MaxHP { get; set; }
    public float HP { get; set; }
    /// <summary>
    /// With MaxHP 0, this float division gives infinity or NaN instead of throwing.
    /// </summary>
    public float HPRate { get { return HP / MaxHP; } }

    public float Def { get; set; }


    public long DropGold
    {
        get
        {
            float dropRatio = GameHost.GameDB.BattleStatusDic[eBattleStatus.WreckDropGoldRatio];
            // Example: 1000 total gold at ratio 0.25 drops 250; Convert rounds fractions to the
            // nearest integer, with ties going to even.
            return System.Convert.ToInt64(CrackTotalGold * dropRatio);
        }
    }
    public float DropChanceGold
    {
        get
        {
            return GameHost.GameDB.BattleStatusDic[eBattleStatus.WreckDropGoldChance];
        }
    }
    public float DropChanceCandy
    {
        get
        {
            return GameHost.GameDB.BattleStatusDic[eBattleStatus.WreckDropCandyChance];
        }
    }
    public float DropChanceMeat
    {
        get
        {
            return GameHost.GameDB.BattleStatusDic[eBattleStatus.WreckDropMeatChance];
        }
    }
    public GameObject Prefab { get { return GameHost.GameDB.FindWreckPrefabByID(ID); } }

    public long CrackTotalGold { get; set; }
    public long RemainGold { get; set; }
    public double GoldPerDamage { get; set; }
    public float Power { get; set; }
    public float MoveSpeed { get; set; }

    public WreckStatus()
    {

    }
}
