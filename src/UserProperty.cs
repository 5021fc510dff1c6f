/*
 * Loads and saves the player state held in the static fields declared here, and lets the player
 * restore it from the server. LoadUserProperty either starts a new player or calls LoadAllData.
 * LoadAllData decrypts the PlayerPrefs string, parses it as JSON and lets each registered version
 * handler read its part. SaveData asks the same handlers to write into a fresh dictionary, then
 * encrypts the JSON and writes it back. SaveData also caches the encrypted string in
 * dataForCloudDic, where GetSaveDataMetaForCloud adds summary fields. LoadUserPropertyFromCloud
 * shows the server summary and, on request, copies the server save into PlayerPrefs and loads it.
 * InitializeUserProperty must run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using MiniJSON;
using Encryption;
using UniRx;

public static partial class UserProperty
{
    /// <summary>
    /// Possible load outcomes. LoadUserProperty only ever selects Player or NewPlayer, and
    /// LoadUserPropertyFromCloud uses Player and FileError.
    /// </summary>
    public enum LoadType
    {
        Player,
        Offline,
        NewPlayer,
        NewGuest,
        DiffPlayer,
        DiffGuest,
        FileError,
        LoadedBackup
    }

    /// <summary>
    /// Fills the lookup tables once before first use. Of the addressDic pairs, the "Slot" pair is
    /// the one that getDecryptData and SaveData pass to the encryption calls. dataForCloudDic
    /// starts with an empty value for every field GetSaveDataMetaForCloud sends. One versioned
    /// handler is registered, and it serves both loading and saving.
    /// </summary>
    static UserProperty()
    {
        addressDic.Add("UTF-8", new string[] { "120D", "1375" });
        addressDic.Add("Path", new string[] { "14DE", "1528" });
        addressDic.Add("Unknown", new string[] { "2F9", "2C34" });
        addressDic.Add("address", new string[] { "10F1", "358" });
        addressDic.Add("Slot", new string[] { "SAVE_KEY_PLACEHOLDER", "SAVE_IV_PLACEHOLDER" });
        addressDic.Add("215", new string[] { "1ACC", "30F0" });
        addressDic.Add("Dino", new string[] { "68D", "C4E" });
        addressDic.Add("base", new string[] { "53F", "3FF" });
        addressDic.Add("Type", new string[] { "11BB", "9F7" });

        dataForCloudDic.Add("Device", string.Empty);
        dataForCloudDic.Add("Level", string.Empty);
        dataForCloudDic.Add("Gold", string.Empty);
        dataForCloudDic.Add("Candy", string.Empty);
        dataForCloudDic.Add("DateTime", string.Empty);
        dataForCloudDic.Add("SaveData", string.Empty);

        saveLoadByVersions.Add(new SaveLoad_Ver_0_001());
    }


    #region userProperty

    /// <summary>
    /// Per-type levels; InitializeUserProperty adds one entry for each enum value.
    /// </summary>
    public static Dictionary<eLobbyStatus, IntEnc> LobbyFuncLevel = new Dictionary<eLobbyStatus, IntEnc>();
    public static Dictionary<eBattleItem, IntEnc> BattleFuncLevel = new Dictionary<eBattleItem, IntEnc>();
    public static Dictionary<eInvent, UserInventData> InventLevel = new Dictionary<eInvent, UserInventData>();
    public static Dictionary<eQuest, IntEnc> QuestLevel = new Dictionary<eQuest, IntEnc>();

    /// <summary>
    /// Starts at 3 for a new player; AddBeastStack caps it at CreatorMaxStack.
    /// </summary>
    public static IntEnc CreatorStack = new IntEnc();
    public static double OverClockRemainTime = 0;
    public static LongEnc OverClockExecuteCount = new LongEnc();
    /// <summary>
    /// Only beast IDs divisible by 10 have entries.
    /// </summary>
    public static Dictionary<int, bool> BeastBookRewardPayRecord = new Dictionary<int, bool>();
    public static double BeastGoldPerMinute = 0;

    public static bool ActiveAutoUnion = true;
    public static bool ActiveAutoCreate = true;
    /// <summary>
    /// Lobby beasts and the escape queue below are both saved as lobby records by
    /// GetBeastInLobbyData.
    /// </summary>
    public static List<BeastData> BeastInLobby = new List<BeastData>();
    public static Dictionary<int, BeastData> BeastSlots = new Dictionary<int, BeastData>();
    public static Queue<BeastData> BeastEscQueue = new Queue<BeastData>();
    public static ULongEnc BeastSummonCount = new ULongEnc();
    public static ULongEnc BeastUnionCount = new ULongEnc();
    /// <summary>
    /// Raised by SetBeastDiscovery and recomputed by SetBeastKnownMaxID after a load.
    /// </summary>
    public static int BeastKnownMaxID = 0;
    public static Dictionary<int, bool> BeastKnownDic = new Dictionary<int, bool>();
    /// <summary>
    /// Keyed by beast ID in pairs: a base ID divisible by 10 and its evolved ID one above. After a
    /// level-up, both keys hold the same IntEnc.
    /// </summary>
    public static Dictionary<int, IntEnc> BeastLevel = new Dictionary<int, IntEnc>();

    public static IntEnc EquipUnlockInvenSlotCount = new IntEnc();
    public static List<EquipData> EquipList = new List<EquipData>();
    public static double EquipLastCookTotalTime = 0;
    public static ULongEnc EquipLootCount = new ULongEnc();
    public static ULongEnc EquipCookCount = new ULongEnc();

    public static LongEnc CurrentStage = new LongEnc();
    public static LongEnc MaxClearStage = new LongEnc();
    public static LongEnc CompositeCount = new LongEnc();
    public static IntEnc UseSupportFireCount = new IntEnc();
    public static double AccountEXP = 0;
    public static double StackedAccountEXP = 0;
    public static IntEnc AccountLevel = new IntEnc();
    public static Queue<int> AccountLevelUpQueue = new Queue<int>();
    public static Queue<int> NewBeastQueue = new Queue<int>();
    public static List<BossClear> BossClearInfos = new List<BossClear>();
    public static ulong SerialBeast = 0;

    /// <summary>
    /// The balances that the Request methods check before spending.
    /// </summary>
    public static PropertyIO Gold = new PropertyIO();
    public static PropertyIO Candy = new PropertyIO();
    public static PropertyIO Meat = new PropertyIO();
    public static List<string> PurchasedPackages = new List<string>();
    public static bool BuyRemoveAD = false;

    /// <summary>
    /// -1 for a new player, set by SetUserToNewPlayer.
    /// </summary>
    public static int Tutorial = -1;
    public static DateTime LastBackupedTime;
    public static DateTime LastSavedTime;
    /// <summary>
    /// InitializeUserProperty adds an entry for every eCoolTime, and GetRemainCoolTime may rewrite
    /// an entry when it reads it.
    /// </summary>
    public static Dictionary<eCoolTime, DateTime> CoolTimeFinishDic = new Dictionary<eCoolTime, DateTime>();
    /// <summary>
    /// Holds the default DateTime until a buff is bought, so the remaining buff time reads as
    /// negative.
    /// </summary>
    public static DateTime ShopSpeedBuffFinishTime;

    public static int BackupSlot = -1;
    public static int BGM = 10;
    public static int SFX = 10;
    public static int Frame = 1;
    public static bool PreventSleep = false;
    public static bool PushNotice = true;
    public static bool DidRating = false;

    public static string LoadedSaveVersion = string.Empty;

    public static bool IsLoadProcessFinished
    { get; set; }

    /// <summary>
    /// Stages up to 100 are boss stages only when divisible by 100, that is stage 100; above that,
    /// only multiples of 200 qualify. A boss stage already marked cleared in BossClearInfos reports
    /// false: stage 300 is never a boss, and stage 400 is one until it is cleared.
    /// </summary>
    public static bool IsBossStage
    {
        get
        {
            bool b = false;
            if (CurrentStage.Value <= 100)
                b = (CurrentStage.Value % 100 == 0) ? true : false;
            else b = (CurrentStage.Value % 200 == 0) ? true : false;
            
            if (b)
            {
                var clearInfo = BossClearInfos.FirstOrDefault(bossClear => bossClear.Stage == CurrentStage.Value);
                if (clearInfo != null)
                    b = !clearInfo.IsClear;
            }

            return b;
        }
    }

    /// <summary>
    /// A new player's -1 counts as in the tutorial; 2000 or more means finished.
    /// </summary>
    public static bool IsOnTutorial
    {
        get
        {
            return Tutorial < 2000;
        }
    }
    #endregion

    #region Load & Save property

    /// <summary>
    /// Set by InitializeUserProperty. LoadUserProperty and the popups read it, so they hit a null
    /// reference if they are called before that.
    /// </summary>
    static App App;
    static private Dictionary<string, string[]> addressDic = new Dictionary<string, string[]>();
    static private Dictionary<string, string> dataForCloudDic = new Dictionary<string, string>();
    static private List<ISaveLoadByVersion> saveLoadByVersions = new List<ISaveLoadByVersion>();

    /// <summary>
    /// PlayerPrefs key under which the encrypted save string is stored.
    /// </summary>
    public static readonly string SAVE_KEY = "fenneto_WorldBeastWar";

    /// <summary>
    /// Only checks whether the key exists, so an existing string that cannot be read still takes
    /// the Player path. The FileError starting value is always overwritten before the switch.
    /// </summary>
    public static void LoadUserProperty()
    {
        var type = LoadType.FileError;

        if (PlayerPrefs.HasKey(SAVE_KEY))
            type = LoadType.Player;
        else
            type = LoadType.NewPlayer;

        switch (type)
        {
            case LoadType.NewPlayer:
                {
                    SetUserToNewPlayer();
                }
                break;
            case LoadType.Player:
                {
                    LoadAllData();
                    // As for a new player, the next gold drop's rate is measured from now.
                    App.LastLootGoldTime = App.CurrentTime;
                }
                break;
        }
    }
    /// <summary>
    /// Sets the starting values and discovers the first beast in BeastKeyIDList, which also sets
    /// its base and evolved levels to 1. Fields not set here keep their current values. It sets
    /// IsLoadProcessFinished, which the Player load path does not.
    /// </summary>
    public static void SetUserToNewPlayer()
    {
        Tutorial = -1;
        CurrentStage.Value = 1;
        MaxClearStage.Value = 1;

        CreatorStack.Value = 3;
        EquipUnlockInvenSlotCount.Value = 5;
        AccountLevel.Value = 1;

        Candy.Value = 0;
        Gold.Value = 50;
        Meat.Value = 5;

        int beastID = GameHost.GameDB.BeastKeyIDList[0];
        bool b;
        SetBeastDiscovery(beastID, out b);


        App.LastLootGoldTime = App.CurrentTime;
        LastSavedTime = App.CurrentTime;

        IsLoadProcessFinished = true;
    }
    /// <summary>
    /// Returns true when the beast's stored level reaches BeastSkillUseLevel; the ID must be a key
    /// of BeastLevel.
    /// </summary>
    public static bool IsSkillUseLevel(int beastID)
    {
        IntEnc enc = BeastLevel[beastID];
        if (enc.Value >= GameHost.GameDB.BeastSkillUseLevel)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// An empty save returns with the state unchanged. Otherwise the text is decrypted, or taken as
    /// plain JSON, and deserialized by MiniJSON into a string-keyed dictionary. That dictionary is
    /// passed to each registered handler in order. BeastKnownMaxID is then recomputed from the
    /// loaded discovery flags.
    /// </summary>
    public static void LoadAllData()
    {
        string encStr = PlayerPrefs.GetString(SAVE_KEY, string.Empty);
        if (String.IsNullOrEmpty(encStr))
        {
            return;
        }
        string text = getDecryptData(encStr);

        object obj = Json.Deserialize(text);
        var dictWorld = (Dictionary<string, object>)obj;

        for (int i = 0; i < saveLoadByVersions.Count; i++)
        {
            var saveLoadByVersion = saveLoadByVersions[i];
            saveLoadByVersion.Load(dictWorld);
        }

        SetBeastKnownMaxID();
    }
    public static void LoadBeastStatus()
    {

    }
    /// <summary>
    /// Tries AES decryption with the "Slot" pair and swallows any exception, which leaves an empty
    /// string. A result counts as valid only if it starts with '{' or '[' and ends with '}' or ']'.
    /// Otherwise the input itself is checked the same way, so a save stored as plain JSON still
    /// loads. If neither passes, the method returns null.
    /// </summary>
    private static string getDecryptData(string encStr)
    {
        string fmtStr = String.Empty;
        try
        {
            fmtStr = Encrypt.DecryptAESPKCS7Padding(encStr, addressDic["Slot"][0], addressDic["Slot"][1], false);
        }
        catch { }

        var len = fmtStr.Length - 1;

        if (!String.IsNullOrEmpty(fmtStr))
        {
            if (fmtStr[0] == '{' || fmtStr[0] == '[')
            {
                if (fmtStr[len] == '}' || fmtStr[len] == ']')
                {
                    return fmtStr;
                }
            }
        }

        fmtStr = encStr;
        len = fmtStr.Length - 1;

        if (fmtStr[0] == '{' || fmtStr[0] == '[')
        {
            if (fmtStr[len] == '}' || fmtStr[len] == ']')
            {
                return fmtStr;
            }
        }

        return null;
    }

    public static void SaveAllData()
    {
        App App = global::App.Instance;

        SaveData();
    }

    /// <summary>
    /// Stamps LastSavedTime before the handlers run, so any handler that writes it stores this
    /// save's time. The handlers add their keys to a fresh dictionary, which is serialized,
    /// encrypted with the "Slot" pair, cached for cloud upload and written to PlayerPrefs.
    /// PlayerPrefs.Save then writes it to disk.
    /// </summary>
    public static void SaveData()
    {
        LastSavedTime = global::App.Instance.CurrentTime;

        Dictionary<eDataKey, object> dict_loadToSaveData = new Dictionary<eDataKey, object>();
        for (int i = 0; i < saveLoadByVersions.Count; i++)
        {
            var saveLoadByVersion = saveLoadByVersions[i];
            saveLoadByVersion.Save(dict_loadToSaveData);
        }

        var saveJson = Json.Serialize(dict_loadToSaveData);
        var encodingResult = Encrypt.EncodeEncryptPKCS7Padding(saveJson, addressDic["Slot"][0], addressDic["Slot"][1]);
        // Only the Content part of the encoding result is kept and stored.
        var encr = encodingResult[ENCODEKEY.Content];
        dataForCloudDic["SaveData"] = encr;

        PlayerPrefs.SetString(SAVE_KEY, encr);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Refreshes the summary fields from the current state and serializes the whole dictionary. The
    /// SaveData field holds whatever the last SaveData call cached, or an empty string if none has
    /// run since start. LoadUserPropertyFromCloud reads these same fields back.
    /// </summary>
    public static string GetSaveDataMetaForCloud()
    {
        dataForCloudDic["Device"] = PhoneInfo.Model;
        dataForCloudDic["Level"] = AccountLevel.ToString();
        dataForCloudDic["Gold"] = Gold.Value.ToString();
        dataForCloudDic["Candy"] = Candy.Value.ToString();
        dataForCloudDic["DateTime"] = LastSavedTime.ToString();

        var serializedStr = Json.Serialize(dataForCloudDic);
        return serializedStr;
    }

    /// <summary>
    /// Flattens lobby beasts, followed by the beasts waiting in BeastEscQueue, into one list of
    /// records. Queued beasts are therefore saved alongside the lobby ones, with their grid
    /// positions.
    /// </summary>
    public static List<Dictionary<eBeast, object>> GetBeastInLobbyData()
    {
        List<Dictionary<eBeast, object>> list = new List<Dictionary<eBeast, object>>();
        for (int i = 0; i < BeastInLobby.Count; i++)
        {
            list.Add(new Dictionary<eBeast, object>
            {
                { eBeast.Serial, BeastInLobby[i].Serial },
                { eBeast.ID, BeastInLobby[i].ID },
                { eBeast.IsLock, BeastInLobby[i].IsLock },
                { eBeast.Stamina, BeastInLobby[i].Stamina },
                { eBeast.LobbyGridX, BeastInLobby[i].GridX },
                { eBeast.LobbyGridY, BeastInLobby[i].GridY }
            });
        }
        foreach (var data in BeastEscQueue)
        {
            list.Add(new Dictionary<eBeast, object>
            {
                { eBeast.Serial, data.Serial },
                { eBeast.ID, data.ID },
                { eBeast.IsLock, data.IsLock },
                { eBeast.Stamina, data.Stamina },
                { eBeast.LobbyGridX, data.GridX },
                { eBeast.LobbyGridY, data.GridY }
            });
        }

        return list;
    }

    /// <summary>
    /// Keeps the slot number as the key; slot records carry no grid position.
    /// </summary>
    public static Dictionary<int, Dictionary<eBeast, object>> GetBeastSlotData()
    {
        Dictionary<int, Dictionary<eBeast, object>> list = new Dictionary<int, Dictionary<eBeast, object>>();

        foreach (var kvp in BeastSlots)
        {
            list.Add(kvp.Key, new Dictionary<eBeast, object>
            {
                { eBeast.Serial, kvp.Value.Serial },
                { eBeast.ID, kvp.Value.ID },
                { eBeast.IsLock, kvp.Value.IsLock },
                { eBeast.Stamina, kvp.Value.Stamina },
            });
        }

        return list;
    }

    /// <summary>
    /// Builds one record per invention type, with its type, level and last level-up time.
    /// </summary>
    public static Dictionary<eInvent, Dictionary<eInventData, object>> GetInventLevelData()
    {
        Dictionary<eInvent, Dictionary<eInventData, object>> list = new Dictionary<eInvent, Dictionary<eInventData, object>>();
        foreach (var kvp in InventLevel)
        {
            list.Add(kvp.Key, new Dictionary<eInventData, object>
            {
                { eInventData.Type, kvp.Value.Type },
                { eInventData.Level, kvp.Value.Level },
                { eInventData.LastLevelUpTime, kvp.Value.LastLevelUpTime },
            });
        }

        return list;
    }

    /// <summary>
    /// Builds one record per owned equipment item, in list order, with its ID, level and place.
    /// </summary>
    public static List<Dictionary<eEquip, object>> GetEquipListData()
    {
        List<Dictionary<eEquip, object>> list = new List<Dictionary<eEquip, object>>();
        foreach (var data in EquipList)
        {
            list.Add(new Dictionary<eEquip, object>
            {
                { eEquip.ID, data.ID },
                { eEquip.Level, data.Level },
                { eEquip.Place, data.Place },
            });
        }

        return list;
    }

    /// <summary>
    /// Builds one record per boss stage, with its stage number and clear flag.
    /// </summary>
    public static List<Dictionary<eBossClear, object>> GetBossClearInfosData()
    {
        var list = new List<Dictionary<eBossClear, object>>();
        foreach(var bossClear in BossClearInfos)
        {
            list.Add(new Dictionary<eBossClear, object>
            {
                { eBossClear.Stage, bossClear.Stage },
                { eBossClear.IsClear, bossClear.IsClear }
            });
        }

        return list;
    }

    /// <summary>
    /// Shows a three-button popup. The left button quits the app. The middle one opens the Korean
    /// or English support page, depending on the phone language. The right one dismisses the
    /// blocker and resets to a new player. The back action opens the exit window with a callback
    /// that shows this popup again. isDiffGuest only switches the title and the text.
    /// </summary>
    private static void ShowNewGamePopup(bool isDiffGuest)
    {
        App.UI.CallBlocker(false);

        string title = App.Lang.Word(89000010);
        string dobCodeText = App.Lang.Word(89000012);
        if (isDiffGuest == true)
        {
            title = App.Lang.Word(89000000);
            dobCodeText = App.Lang.Word(89000013);
        }

        UIWindowInfo info = new UIWindowInfo()
        {
            Title = title,
            Content = dobCodeText,
        };
        info.LBttnText = App.Lang.Word(90000003);
        info.LBActive = true;
        info.LBttnAction = () =>
        {
            Application.Quit();
        };

        info.UseMargin = true;

        info.MBActive = true;
        info.MBttnText = App.Lang.Word(600200);
        info.MBttnAction = () =>
        {
            if (PhoneInfo.Language == eLang.KR)
                Application.OpenURL("https://support.example/hc/ko");
            else
                Application.OpenURL("https://support.example/hc/en-us");
        };

        info.RBActive = true;
        info.RBttnText = App.Lang.Word(600054);
        info.RBttnAction = () =>
        {
            App.UI.DismissBlocker();
            SetUserToNewPlayer();
        };

        info.BackAction = () =>
        {
            App.UI.ShowGameExitWindow(() =>
            {
                ShowNewGamePopup(isDiffGuest);
            });
        };
        info.WidthSize = 150;
        info.HeightSize = 150;
        App.UI.ShowPopupWindow(info);
    }
    /// <summary>
    /// Uses the same layout and buttons as ShowNewGamePopup, with the error code appended to the
    /// title.
    /// </summary>
    private static void ShowFileErrorPopup(int errorType)
    {
        App.UI.CallBlocker(false);
        UIWindowInfo info = new UIWindowInfo()
        {
            Title = App.Lang.Word(89000000) + " ECode : " + errorType,
            Content = App.Lang.Word(89000020),
        };
        info.LBttnText = App.Lang.Word(90000003);
        info.LBActive = true;
        info.LBttnAction = () =>
        {
            Application.Quit();
        };

        info.UseMargin = true;

        info.MBActive = true;
        info.MBttnText = App.Lang.Word(600200);
        info.MBttnAction = () =>
        {
            if (PhoneInfo.Language == eLang.KR)
                Application.OpenURL("https://support.example/hc/ko");
            else
                Application.OpenURL("https://support.example/hc/en-us");
        };

        info.RBActive = true;
        info.RBttnText = App.Lang.Word(600054);
        info.RBttnAction = () =>
        {
            App.UI.DismissBlocker();
            SetUserToNewPlayer();
        };

        info.BackAction = () =>
        {
            App.UI.ShowGameExitWindow(() =>
            {
                ShowFileErrorPopup(errorType);
            });
        };
        info.WidthSize = 150;
        info.HeightSize = 150;
        App.UI.ShowPopupWindow(info);
    }
    /// <summary>
    /// Reports a backup load with the fixed code 100 and the two dates in the text. Unlike the
    /// other two popups, its right button only dismisses the blocker and keeps the loaded state.
    /// </summary>
    private static void ShowLoadedBackupPopup(string lastDate, string backupDate)
    {
        App.UI.CallBlocker(false);

        UIWindowInfo info = new UIWindowInfo()
        {
            Title = App.Lang.Word(89000000) + " ECode : " + 100,
            Content = string.Format(App.Lang.Word(89000100), lastDate, backupDate),
        };
        info.LBttnText = App.Lang.Word(90000003);
        info.LBActive = true;
        info.LBttnAction = () =>
        {
            Application.Quit();
        };

        info.UseMargin = true;

        info.MBActive = true;
        info.MBttnText = App.Lang.Word(600200);
        info.MBttnAction = () =>
        {
            if (PhoneInfo.Language == eLang.KR)
                Application.OpenURL("https://support.example/hc/ko");
            else
                Application.OpenURL("https://support.example/hc/en-us");
        };

        info.RBActive = true;
        info.RBttnText = App.Lang.Word(90004);
        info.RBttnAction = () =>
        {
            App.UI.DismissBlocker();
        };

        info.BackAction = () =>
        {
            App.UI.ShowGameExitWindow(() =>
            {
                ShowLoadedBackupPopup(lastDate, backupDate);
            });
        };
        info.WidthSize = 150;
        info.HeightSize = 180;
        App.UI.ShowPopupWindow(info);
    }

    /// <summary>
    /// Fills the server summary in the selection window from the cloud metadata. After the window
    /// fades in, it waits for one click on either button. Each button's handler disposes both
    /// subscriptions and hides the window, so the first choice stops the other button from
    /// listening. Choosing local keeps the current data. Choosing the server when its save is empty
    /// shows an error popup instead of loading.
    /// </summary>
    public static void LoadUserPropertyFromCloud(string dataFromCloud)
    {
        bool b = true;
        App.UI.CallBlocker(true);
        if (b)
        {
            var window = App.UI.SelectDataWindow;
            // Reads the metadata from the dataFromCloud argument, which has the same fields that
            // GetSaveDataMetaForCloud writes.
            var cloudDic = (Dictionary<string, object>)Json.Deserialize(dataFromCloud);
            // DateTime.Parse reads back the LastSavedTime string that GetSaveDataMetaForCloud
            // wrote.
            window.ServerInfo.text = string.Format(App.Lang.Word(90091041), cloudDic["Device"], DateTime.Parse(Convert.ToString(cloudDic["DateTime"])), cloudDic["Level"]);
            window.ServerGold.text = string.Format("{0:#,##0}", Convert.ToInt64(cloudDic["Gold"]));
            window.ServerCandy.text = string.Format("{0:#,##0}", Convert.ToInt32(cloudDic["Candy"]));

            // Filled inside the fade-in callback, so a click handler disposes both button
            // subscriptions once they exist.
            List<IDisposable> disposer = new List<IDisposable>();

            App.UI.FadeInWindow(window.gameObject, 16f).Subscribe(_ =>
            {
                // First() makes each button react to only one click.
                disposer.Add(window.SelectServer.OnClickAsObservable().First().Subscribe(s =>
                {
                    string cloudSave = Convert.ToString(cloudDic["SaveData"]);
                    LoadType loadType = String.IsNullOrEmpty(cloudSave) ? LoadType.FileError : LoadType.Player;
                    // The server save is stored locally, loaded, and then saved again.
                    if (loadType == LoadType.Player)
                    {
                        PlayerPrefs.SetString(SAVE_KEY, cloudSave);
                        LoadAllData();
                        // Saving right after loading re-encrypts the loaded state through the
                        // current handlers and refreshes the cached cloud string.
                        SaveAllData();
                        App.UI.DismissBlocker();
                    }
                    else
                    {
                        App.UI.ShowOneButtonPopup(App.Lang.Word(90091020), App.Lang.Word(90091031), App.Lang.Word(90004), () =>
                                        {
                                            App.UI.DismissBlocker();
                                        }, false);
                    }
                    for (int i = 0; i < disposer.Count; i++)
                    {
                        disposer[i].Dispose();
                    }
                    window.gameObject.SetActive(false);
                }));
                disposer.Add(window.SelectLocal.OnClickAsObservable().First().Subscribe(s =>
                {
                    App.UI.DismissBlocker();
                    for (int i = 0; i < disposer.Count; i++)
                    {
                        disposer[i].Dispose();
                    }
                    window.gameObject.SetActive(false);
                }));
            });
        }
        else
        {
            App.UI.ShowOneButtonPopup(App.Lang.Word(90091020), App.Lang.Word(90091031), App.Lang.Word(90004), () =>
            {
                App.UI.DismissBlocker();
            }, false);
        }
    }

    private static void SetEditorTestData()
    {
    }

    #endregion
}
