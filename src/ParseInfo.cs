/*
 * Builds a map once, in the static constructor, from each listed table kind to a pair of strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ParseInfo
{
    /// <summary>
    /// Holds 18 entries, each a two-string array keyed by eTable; the field is public and writable.
    /// </summary>
    public static Dictionary<eTable, string[]> AddressDic;

    static ParseInfo()
    {
        AddressDic = new Dictionary<eTable, string[]>();
        // Dictionary.Add throws on a repeated key, so each eTable value may appear only once here;
        // a kind not listed has no entry, and indexing it throws.
        AddressDic.Add(eTable.Index, new string[2] { "400", "1A42" });
        AddressDic.Add(eTable.Wreck, new string[2] { "1A07", "2F1D" });
        AddressDic.Add(eTable.Beast, new string[2] { "29EC", "2B38" });
        AddressDic.Add(eTable.EquipItem, new string[2] { "1ACC", "30F0" });
        AddressDic.Add(eTable.BattleFactor, new string[2] { "4EE", "2AF5" });
        AddressDic.Add(eTable.CriChanceGold, new string[2] { "1874", "2652" });
        AddressDic.Add(eTable.BattleFactorGem, new string[2] { "15F6", "6C6" });
        AddressDic.Add(eTable.CriChanceGem, new string[2] { "1885", "A72" });
        AddressDic.Add(eTable.CreatorFactor, new string[2] { "2B0E", "1BB5" });
        AddressDic.Add(eTable.CreatorAuto, new string[2] { "2525", "34B0" });
        AddressDic.Add(eTable.LobbySpace, new string[2] { "2B1E", "2B5" });
        AddressDic.Add(eTable.CreatorUpgrade, new string[2] {"10F1", "358" });
        AddressDic.Add(eTable.UpgradeChance, new string[2] { "2631", "2943" });
        AddressDic.Add(eTable.AccountLevel, new string[2] { "350D", "32F8" });
        AddressDic.Add(eTable.Shop, new string[2] { "1463", "3440" });
        AddressDic.Add(eTable.Quest, new string[2] { "8EE", "262B" });
        AddressDic.Add(eTable.Invention, new string[2] { "29B6","D0E"});
        AddressDic.Add(eTable.Localize, new string[2] { "261C", "201C" });
    }
}
