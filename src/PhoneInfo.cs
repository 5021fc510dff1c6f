using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Device facts (screen shape, model, id, network, country) and the settings kept on the device
/// rather than in the save game: the options, the language and the consent flags, all in
/// PlayerPrefs.
/// </summary>
public static class PhoneInfo
{
    private const string BGM_KEY = "Option_BGM";
    private const string SFX_KEY = "Option_SFX";
    private const string FRAME_KEY = "Option_Frame";
    private const string PREVENT_SLEEP_KEY = "Option_PreventSleep";
    private const string DID_RATING_KEY = "Option_DidRating";
    private const string PUSH_NOTICE_KEY = "Option_PushNotice";
    private const string LANGUAGE_KEY = "Option_Language";
    private const string KR_AGREEMENT_KEY = "Agreement_KR";
    private const string EU_AGREEMENT_KEY = "Agreement_EU";

    /// <summary>
    /// Width over height of the 9:16 portrait layout the UI and cameras were made for.
    /// </summary>
    private const float IDEAL_RATIO = 0.5625f;

    /// <summary>
    /// Countries where the EU consent screen is shown: the EU members, the other EEA members and
    /// the United Kingdom.
    /// </summary>
    private static readonly HashSet<string> euCountryCodes = new HashSet<string>()
    {
        "AT", "BE", "BG", "HR", "CY", "CZ", "DK", "EE", "FI", "FR", "DE", "GR", "HU", "IE",
        "IT", "LV", "LT", "LU", "MT", "NL", "PL", "PT", "RO", "SK", "SI", "ES", "SE",
        "IS", "LI", "NO", "GB"
    };

    private static OptionData optionData;
    private static eLang? language;

    public static eScreenType ScreenType { get; private set; }

    /// <summary>
    /// Short side over long side, e.g. 0.5625 for 16:9 and 0.5 for 18:9.
    /// </summary>
    public static float ScreenRatio { get; private set; }

    /// <summary>
    /// CanvasScaler.matchWidthOrHeight for this screen: screens narrower than 9:16 match the width
    /// so nothing is cut at the sides; wider ones match the height.
    /// </summary>
    public static float ScreenMatchValue { get; private set; }

    /// <summary>
    /// Reads the screen once; ScreenType, ScreenRatio and ScreenMatchValue are valid only after
    /// this. Each type takes the ratios closer to it than to its neighbours.
    /// </summary>
    public static void InitializeScreenInfo()
    {
        float width = Screen.width;
        float height = Screen.height;
        ScreenRatio = Mathf.Min(width, height) / Mathf.Max(width, height);

        if (ScreenRatio < 0.53125f)
            ScreenType = eScreenType.Wide18_9;
        else if (ScreenRatio < 0.59375f)
            ScreenType = eScreenType.Wide16_9;
        else if (ScreenRatio < 0.6875f)
            ScreenType = eScreenType.Wide16_10;
        else
            ScreenType = eScreenType.Wide3_4;

        ScreenMatchValue = ScreenRatio > IDEAL_RATIO ? 1f : 0f;
    }

    /// <summary>
    /// The stored options, loaded on first use. A value never stored takes the default that
    /// UserProperty starts with.
    /// </summary>
    public static OptionData OptionData
    {
        get
        {
            if (optionData == null)
            {
                optionData = new OptionData()
                {
                    BGM = PlayerPrefs.GetInt(BGM_KEY, UserProperty.BGM),
                    SFX = PlayerPrefs.GetInt(SFX_KEY, UserProperty.SFX),
                    Frame = PlayerPrefs.GetInt(FRAME_KEY, UserProperty.Frame),
                    PreventSleep = getBool(PREVENT_SLEEP_KEY, UserProperty.PreventSleep),
                    DidRating = getBool(DID_RATING_KEY, UserProperty.DidRating),
                    PushNotice = getBool(PUSH_NOTICE_KEY, UserProperty.PushNotice)
                };
            }
            return optionData;
        }
    }

    /// <summary>
    /// The stored language; without one, the system language. Setting it changes only the running
    /// value until SetCurrentConfigData stores it.
    /// </summary>
    public static eLang Language
    {
        get
        {
            if (language == null)
            {
                language = loadLanguage();
            }
            return language.Value;
        }
        set
        {
            language = value;
        }
    }

    /// <summary>
    /// Copies the options the player has now (UserProperty) and the language into the stored
    /// config and writes them out. The consent flags are written when they are set.
    /// </summary>
    public static void SetCurrentConfigData()
    {
        var data = OptionData;
        data.BGM = UserProperty.BGM;
        data.SFX = UserProperty.SFX;
        data.Frame = UserProperty.Frame;
        data.PreventSleep = UserProperty.PreventSleep;
        data.DidRating = UserProperty.DidRating;
        data.PushNotice = UserProperty.PushNotice;

        PlayerPrefs.SetInt(BGM_KEY, data.BGM);
        PlayerPrefs.SetInt(SFX_KEY, data.SFX);
        PlayerPrefs.SetInt(FRAME_KEY, data.Frame);
        setBool(PREVENT_SLEEP_KEY, data.PreventSleep);
        setBool(DID_RATING_KEY, data.DidRating);
        setBool(PUSH_NOTICE_KEY, data.PushNotice);
        PlayerPrefs.SetInt(LANGUAGE_KEY, (int)Language);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Stored at once when set, since the consent screens close without saving the config.
    /// </summary>
    public static bool IsKRAgreementAccepted
    {
        get { return getBool(KR_AGREEMENT_KEY, false); }
        set
        {
            setBool(KR_AGREEMENT_KEY, value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Stored at once when set; the quit flow sets it back to false.
    /// </summary>
    public static bool IsEUAgreementAccepted
    {
        get { return getBool(EU_AGREEMENT_KEY, false); }
        set
        {
            setBool(EU_AGREEMENT_KEY, value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Uses the country the native side reports, or the locale's country when that is "empty". A
    /// country not known yet counts as outside the EU.
    /// </summary>
    public static bool IsEUCountry()
    {
        GetCountryISO nativeInfo = App.Instance.GetNativeInfo;
        string code = nativeInfo.CountryISOCode;
        if (string.IsNullOrEmpty(code) || code == GetCountryISO.EMPTY_CODE)
        {
            code = nativeInfo.CountryISOCodeByLocale;
        }

        if (string.IsNullOrEmpty(code))
            return false;

        return euCountryCodes.Contains(code.ToUpperInvariant());
    }

    /// <summary>
    /// Path of a file in the app's own writable folder.
    /// </summary>
    public static string GetSavePath(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    public static string UID
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    public static string Model
    {
        get { return SystemInfo.deviceModel; }
    }

    /// <summary>
    /// Only tells whether the device has a connection, not whether a server answers.
    /// </summary>
    public static bool IsEnableNetwork
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }

    /// <summary>
    /// A stored value that is no playable language (e.g. Unknown) is ignored.
    /// </summary>
    private static eLang loadLanguage()
    {
        if (PlayerPrefs.HasKey(LANGUAGE_KEY))
        {
            var stored = (eLang)PlayerPrefs.GetInt(LANGUAGE_KEY);
            if (Enum.IsDefined(typeof(eLang), stored) && stored != eLang.Unknown)
                return stored;
        }
        return toLang(Application.systemLanguage);
    }

    /// <summary>
    /// Languages the game has no text for fall back to English.
    /// </summary>
    private static eLang toLang(SystemLanguage systemLanguage)
    {
        switch (systemLanguage)
        {
            case SystemLanguage.Korean: return eLang.KR;
            case SystemLanguage.English: return eLang.EN;
            case SystemLanguage.French: return eLang.FR;
            case SystemLanguage.ChineseTraditional: return eLang.ZhHant;
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified: return eLang.ZhHans;
            case SystemLanguage.German: return eLang.DE;
            case SystemLanguage.Portuguese: return eLang.PT;
            case SystemLanguage.Spanish: return eLang.ES;
            case SystemLanguage.Japanese: return eLang.JP;
            case SystemLanguage.Russian: return eLang.RU;
            default: return eLang.EN;
        }
    }

    private static bool getBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    private static void setBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
