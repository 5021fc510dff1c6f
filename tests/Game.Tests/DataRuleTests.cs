using System;
using System.Collections.Generic;
using System.IO;
using Encryption;
using UnityEngine;
using Xunit;

/// <summary>
/// Rules the start rests on: GameData.ParseTables keeps the tables only when every one matches its
/// Index line, and the encryption the tables and the save are kept in.
/// </summary>
public class DataRuleTests
{
    [Fact]
    public void ParseTablesTakesOnlyTablesTheIndexVouchesFor()
    {
        if (Fresh.Run()) return;

        TestGame.BootToTitle();
        string shippedFolder = StandIn.ResourcesPath;
        GameData shipped = new GameData();
        Assert.True(shipped.ParseTables());
        string wreck = readTable(shippedFolder, eTable.Wreck);
        Assert.Equal(wreck.TrimEnd('\n').Split('\n').Length - 1, shipped.BuildingDic.Count);
        Assert.Equal("K", shipped.LocalizeDic[90000001].Word[eLang.EN]);

        // Sealing the shipped text again gives the shipped file and the hash on its Index line, so
        // a table altered below differs from the shipped one only in its content.
        string index = readTable(shippedFolder, eTable.Index);
        string[] pair = ParseInfo.AddressDic[eTable.Wreck];
        Dictionary<ENCODEKEY, string> resealed = Encrypt.EncodeEncryptPKCS7Padding(wreck, pair[0], pair[1]);
        Assert.Equal(File.ReadAllText(tablePath(shippedFolder, eTable.Wreck)), resealed[ENCODEKEY.Content]);
        Assert.Contains("Wreck;" + resealed[ENCODEKEY.Hash], index);

        TestGame.Reset();
        StandIn.ResourcesPath = copyTables(shippedFolder);
        writeTable(eTable.Wreck, wreck.Replace("2100000;1.0;0.5;", "2100000;1.0;9.5;"));
        GameData altered = new GameData();
        Assert.False(altered.ParseTables());
        Assert.Empty(altered.BuildingDic);
        Assert.Empty(altered.LocalizeDic);

        TestGame.Reset();
        StandIn.ResourcesPath = copyTables(shippedFolder);
        int header = index.IndexOf('\n') + 1;
        writeTable(eTable.Index, index.Insert(header, "Monster;" + resealed[ENCODEKEY.Hash] + "\n"));
        GameData unknown = new GameData();
        Assert.False(unknown.ParseTables());
        Assert.Empty(unknown.LocalizeDic);
    }

    [Fact]
    public void EncryptionOpensOnlyWithItsOwnPair()
    {
        if (Fresh.Run()) return;

        string[] pair = ParseInfo.AddressDic[eTable.Localize];
        string[] other = ParseInfo.AddressDic[eTable.Beast];
        string text = "ID;KR;EN\n90000001;천;K";
        Dictionary<ENCODEKEY, string> sealedText = Encrypt.EncodeEncryptPKCS7Padding(text, pair[0], pair[1]);

        Assert.Equal(text, Encrypt.DecryptAESPKCS7Padding(sealedText[ENCODEKEY.Content], pair[0], pair[1]));
        Assert.True(Encrypt.VerifySHA1Hash(text, sealedText[ENCODEKEY.Hash]));
        Assert.False(Encrypt.VerifySHA1Hash(text.Replace('K', 'M'), sealedText[ENCODEKEY.Hash]));
        // ParseTables counts on the three-argument form throwing; the save loader on the
        // four-argument form answering empty for text it can't open, such as a plain JSON save.
        Assert.ThrowsAny<Exception>(() => Encrypt.DecryptAESPKCS7Padding(sealedText[ENCODEKEY.Content], other[0], other[1]));
        Assert.Equal(string.Empty, Encrypt.DecryptAESPKCS7Padding("{\"Property_Gold\":1}", pair[0], pair[1], false));
    }

    private static string tablePath(string folder, eTable table)
    {
        return Path.Combine(folder, "Tables", table + ".txt");
    }

    private static string readTable(string folder, eTable table)
    {
        string[] pair = ParseInfo.AddressDic[table];
        return Encrypt.DecryptAESPKCS7Padding(File.ReadAllText(tablePath(folder, table)), pair[0], pair[1]);
    }

    /// <summary>
    /// Seals the text with the table's pair over its file in the current resources folder.
    /// </summary>
    private static void writeTable(eTable table, string text)
    {
        string[] pair = ParseInfo.AddressDic[table];
        File.WriteAllText(tablePath(StandIn.ResourcesPath, table), Encrypt.EncodeEncryptPKCS7Padding(text, pair[0], pair[1])[ENCODEKEY.Content]);
    }

    /// <summary>
    /// A resources folder in the test's save folder holding a copy of the shipped tables.
    /// </summary>
    private static string copyTables(string shippedFolder)
    {
        string folder = Path.Combine(TestGame.SaveFolder, "Resources");
        Directory.CreateDirectory(Path.Combine(folder, "Tables"));
        foreach (string file in Directory.GetFiles(Path.Combine(shippedFolder, "Tables")))
        {
            File.Copy(file, Path.Combine(folder, "Tables", Path.GetFileName(file)));
        }
        return folder;
    }
}
