/*
 * Tests the lobby options window and the startup consent screens under a chosen device locale.
 * Both culture fields are captured when each test instance is built, and Dispose puts them back,
 * so the locale that UseLocale sets does not reach later tests. StartUntil sets the locale, resets
 * the game, adds components to the consent prefabs, loads the "App" scene and runs frames until
 * the wanted window exists. The options test is split across a restart: Fresh.Restart is given the
 * name of the second half, which boots with the kept save and checks that the settings came back.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The options window, and the consent screens at startup, which follow the
/// device's language and region.
/// </summary>
public class OptionTests : IDisposable
{
    /// <summary>
    /// Read when the test instance is constructed, before any test body changes the culture.
    /// </summary>
    private readonly CultureInfo culture = CultureInfo.CurrentCulture;
    private readonly CultureInfo uiCulture = CultureInfo.CurrentUICulture;

    public void Dispose()
    {
        CultureInfo.CurrentCulture = culture;
        CultureInfo.CurrentUICulture = uiCulture;
        // Drops culture data cached under the test locale so later lookups read the restored
        // culture.
        CultureInfo.CurrentCulture.ClearCachedData();
    }

    [Fact]
    public void OptionsApplyAtOnceAndComeBackAfterARestart()
    {
        if (Fresh.Run()) return;

        WorldScene.BootToWorld();
        UIOptionWindow options = WorldScene.Lobby.OptionWindow;
        // The volume sliders run over the ten volume steps.
        options.BGM.maxValue = 10f;
        options.SFX.maxValue = 10f;
        TestGame.Click(WorldScene.Lobby.Option);
        Assert.True(options.gameObject.activeSelf);
        Assert.False(options.AgreementEU.gameObject.activeSelf);

        options.BGM.value = 4f;
        options.SFX.value = 3f;
        TestGame.Click(options.ChangeLangRight);
        TestGame.Click(options.FrameLeft);
        TestGame.Click(options.PreventSleepRight);
        TestGame.Click(options.PushNoticeLeft);
        // Each setting takes effect on its click, before the window is closed: FrameLeft leaves
        // Frame at 0, which maps to 30 fps below, and PreventSleepRight turns on NeverSleep.
        Assert.Equal((4, 3, 0, true, false), (UserProperty.BGM, UserProperty.SFX, UserProperty.Frame, UserProperty.PreventSleep, UserProperty.PushNotice));
        Assert.Equal(eLang.FR, App.Instance.Lang.Current);
        Assert.Equal(App.Instance.LanguageWord[eLang.FR], options.LangText.text);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal(App.Instance.Lang.Word(82000008), options.FrameText.GetComponent<Text>().text);
        // Nothing is written to PlayerPrefs while the window is open; the keys appear only after
        // Close.
        Assert.False(PlayerPrefs.HasKey("Option_BGM"));

        StandIn.Frames(30);
        TestGame.Click(options.Close);
        Assert.False(options.gameObject.activeSelf);
        // The two switches are stored as 1 and 0, and the language as its enum's int value.
        Assert.Equal((4, 3, 0, 1, 0, (int)eLang.FR), (PlayerPrefs.GetInt("Option_BGM"), PlayerPrefs.GetInt("Option_SFX"), PlayerPrefs.GetInt("Option_Frame"), PlayerPrefs.GetInt("Option_PreventSleep"), PlayerPrefs.GetInt("Option_PushNotice"), PlayerPrefs.GetInt("Option_Language")));

        Fresh.Restart(nameof(OptionsApplyAtOnceAndComeBackAfterARestart_Restarted));
    }

    public void OptionsApplyAtOnceAndComeBackAfterARestart_Restarted()
    {
        // keepSave: true keeps the PlayerPrefs written at Close, so this boot reads them back.
        TestGame.BootToTitle(keepSave: true);

        Assert.Equal((4, 3, 0, true, false), (UserProperty.BGM, UserProperty.SFX, UserProperty.Frame, UserProperty.PreventSleep, UserProperty.PushNotice));
        Assert.Equal(eLang.FR, App.Instance.Lang.Current);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    }

    [Fact]
    public void KoreanSystemLanguageShowsTermsUntilBothBoxesAreTicked()
    {
        if (Fresh.Run()) return;

        UIAgreementKR terms = StartUntil<UIAgreementKR>("ko-KR");
        StandIn.Frames(30);
        // While the terms window is up, the title scene is not reached even after 30 frames.
        Assert.Null(UnityEngine.Object.FindObjectOfType<Scene_Title>());

        TestGame.Click(terms.AgreeFinal);
        // Pressing the final agree button with neither box ticked leaves the player not agreed.
        Assert.False(App.Instance.IsAgreedKR);

        terms.CheckToggleA.isOn = true;
        terms.CheckToggleB.isOn = true;
        StandIn.Frame();
        TestGame.Click(terms.AgreeFinal);

        Assert.True(App.Instance.IsAgreedKR);
        Assert.Equal(1, PlayerPrefs.GetInt("Agreement_KR"));
        Assert.NotNull(TestGame.RunToTitle());
        Assert.Null(UnityEngine.Object.FindObjectOfType<UIAgreementKR>());
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void EuCountryShowsGdprScreenUntilAgreed()
    {
        if (Fresh.Run()) return;

        UIAgreementEU gdpr = StartUntil<UIAgreementEU>("en-IE");
        // The native country code is empty, so the country comes from the en-IE locale's region
        // instead.
        Assert.Equal(GetCountryISO.EMPTY_CODE, App.Instance.GetNativeInfo.CountryISOCode);
        Assert.Equal("IE", App.Instance.GetNativeInfo.CountryISOCodeByLocale);
        Assert.Equal(2.5f, GameHost.GameDB.BeastDic[1000030].MoveSpeed);
        StandIn.Frames(30);
        Assert.Null(UnityEngine.Object.FindObjectOfType<Scene_Title>());

        TestGame.Click(gdpr.Agree);

        Assert.True(App.Instance.IsAgreedEU);
        Assert.Equal(1, PlayerPrefs.GetInt("Agreement_EU"));
        Assert.NotNull(TestGame.RunToTitle());
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void OtherLocaleStartsWithoutConsentScreens()
    {
        if (Fresh.Run()) return;

        // en-US is neither the KR nor an EU case, so both flags read true without any consent key
        // being stored.
        UseLocale("en-US");
        TestGame.BootToTitle();

        Assert.Null(UnityEngine.Object.FindObjectOfType<UIAgreementKR>());
        Assert.Null(UnityEngine.Object.FindObjectOfType<UIAgreementEU>());
        Assert.True(App.Instance.IsAgreedKR);
        Assert.True(App.Instance.IsAgreedEU);
        Assert.False(PlayerPrefs.HasKey("Agreement_KR"));
    }

    /// <summary>
    /// Starts the game on a device of that locale and runs frames until a window of type T shows.
    /// </summary>
    private static T StartUntil<T>(string locale) where T : MonoBehaviour
    {
        // The locale is set before Reset and the scene load so that startup reads it, and the
        // prefabs are changed before the scene creates their windows.
        UseLocale(locale);
        TestGame.Reset();
        BuildConsentPrefabs();
        SceneManager.LoadScene("App");
        T window = null;
        // The lambda stores each lookup in window, so the found object is returned; if none
        // appears within FrameLimit frames, the assert fails.
        Assert.True(StandIn.RunUntil(() => (window = UnityEngine.Object.FindObjectOfType<T>()) != null, TestGame.FrameLimit));
        return window;
    }

    /// <summary>
    /// The device's language and region: Application.systemLanguage follows the UI culture, the
    /// locale's country the culture.
    /// </summary>
    private static void UseLocale(string name)
    {
        // The same culture feeds both settings, so the system language and the country always
        // match.
        CultureInfo locale = new CultureInfo(name);
        CultureInfo.CurrentCulture = locale;
        CultureInfo.CurrentUICulture = locale;
        CultureInfo.CurrentCulture.ClearCachedData();
    }

    /// <summary>
    /// The consent windows as their prefabs hold them: the KR accept button is drawn by an Image, the
    /// EU window is a Canvas of its own.
    /// </summary>
    private static void BuildConsentPrefabs()
    {
        // The components are added to the loaded prefab itself, so every window made from it
        // afterwards carries them.
        UIElements elements = Resources.Load<UIElements>("Elements/UIElements");
        elements.AgreementKR.AgreeFinal.gameObject.AddComponent<Image>();
        elements.AgreementEU.gameObject.AddComponent<Canvas>();
    }
}
