/*
 * Drives the options window: sound sliders, language cycling, frame rate, sleep and push notice
 * toggles, and an EU agreement button, each writing straight into UserProperty, PhoneInfo or
 * engine settings. OpenWindow calls Initialize lazily to wire all listeners once, then pushes
 * closeWindow onto App.BackKeyExecute, redraws the toggles and fades the window in. Background and
 * Close stay disabled until the fade emits and are disabled again on close. Every toggle handler
 * ends with SetVisualStates, which redraws all three toggle pairs from UserProperty.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIOptionWindow : MonoBehaviour
{
  public Button Background;
  public Button Close;
  public Color ColorEnable;
  public Color ColorDisable;
  public Slider BGM;
  public Slider SFX;
  public Button ChangeLangLeft;
  public Button ChangeLangRight;
  public Text LangText;
  public Button FrameLeft;
  public Button FrameRight;
  public UIStringController FrameText;
  public Button PreventSleepLeft;
  public Button PreventSleepRight;
  public UIStringController PreventSleepText;
  public Button PushNoticeLeft;
  public Button PushNoticeRight;
  public UIStringController PushNoticeText;
  public Button RestorePurchase;
  public GameObject RestorePurchaseObj;
  public UIShopIAPInitializeCheck IAPInitializer;
  public Button AgreementEU;
  private App App;
  private UIOptionCloudPopup CloudPopup;
  /// <summary>
  /// Set at the end of Initialize so OpenWindow wires listeners and subscriptions only once; a
  /// second Initialize would attach duplicate handlers.
  /// </summary>
  private bool isInitialized;

  public void Initialize()
  {
    this.App = App.Instance;
    this.LangText.text = this.App.LanguageWord[PhoneInfo.Language];
    // Both tap-to-close paths hide the window and then pop the entry that OpenWindow pushed on
    // BackKeyExecute.
    this.Background.onClick.AddListener((UnityAction) (() =>
    {
      this.closeWindow();
      this.App.BackKeyExecute.Pop();
    }));
    this.Close.onClick.AddListener((UnityAction) (() =>
    {
      this.closeWindow();
      this.App.BackKeyExecute.Pop();
    }));
    // These stay off until the fade-in started in OpenWindow emits, so a tap cannot close the
    // window mid-fade.
    this.Background.enabled = false;
    this.Close.enabled = false;
    this.CloudPopup = new UIOptionCloudPopup();
    this.BGM.value = (float) UserProperty.BGM;
    // DistinctUntilChanged drops repeats of the same slider value; each new value is rounded
    // before it is stored, so 7.6 becomes 8.
    this.BGM.OnValueChangedAsObservable().DistinctUntilChanged<float>().Subscribe<float>((System.Action<float>) (mu =>
    {
      UserProperty.BGM = Mathf.RoundToInt(mu);
      this.App.Sound.Bgm.Volumn = UserProperty.BGM;
    }));
    this.SFX.value = (float) UserProperty.SFX;
    this.SFX.OnValueChangedAsObservable().DistinctUntilChanged<float>().Subscribe<float>((System.Action<float>) (sfx =>
    {
      UserProperty.SFX = Mathf.RoundToInt(sfx);
      this.App.Sound.Fx.Volumn = UserProperty.SFX;
      // A sound plays on every distinct change, at the newly set effect volume.
      this.App.Sound.Fx.Play(eSFXType.UI, "Lobby_TurnOn");
    }));
    // First followed by Repeat takes one click and resubscribes, so every click runs the handler.
    this.ChangeLangLeft.OnClickAsObservable().First<UniRx.Unit>().Repeat<UniRx.Unit>().Subscribe<UniRx.Unit>((System.Action<UniRx.Unit>) (lng =>
    {
      int language = (int) PhoneInfo.Language;
      int num1 = language - 1;
      // Steps down one language and wraps past the lowest to Count - 1: with five languages, 0
      // gives -1, which is missing, so 4 is chosen. The wrap relies on the LanguageWord keys
      // running 0 to Count - 1.
      int num2 = this.App.LanguageWord.ContainsKey((eLang) num1) ? num1 : this.App.LanguageWord.Count - 1;
      this.changeLang((eLang) num2);
    }));
    this.ChangeLangRight.OnClickAsObservable().First<UniRx.Unit>().Repeat<UniRx.Unit>().Subscribe<UniRx.Unit>((System.Action<UniRx.Unit>) (lng =>
    {
      int language = (int) PhoneInfo.Language;
      int num1 = language + 1;
      // Steps up one language and wraps to 0 when the next key is missing, so with five languages
      // 4 goes to 0.
      int num2 = this.App.LanguageWord.ContainsKey((eLang) num1) ? num1 : 0;
      this.changeLang((eLang) num2);
    }));
    this.FrameLeft.OnClickAsObservable().First<UniRx.Unit>().Repeat<UniRx.Unit>().Subscribe<UniRx.Unit>((System.Action<UniRx.Unit>) (_ =>
    {
      // Left stores Frame 0 at 30 fps and right stores Frame 1 at 60 fps; SetVisualStates reads
      // Frame back.
      UserProperty.Frame = 0;
      Application.targetFrameRate = 30;
      this.FrameText.ChangeStringID(82000008);
      this.App.Sound.Fx.Play(eSFXType.UI, "Lobby_TurnOff");
      this.SetVisualStates();
    }));
    this.FrameRight.OnClickAsObservable().First<UniRx.Unit>().Repeat<UniRx.Unit>().Subscribe<UniRx.Unit>((System.Action<UniRx.Unit>) (_ =>
    {
      UserProperty.Frame = 1;
      Application.targetFrameRate = 60;
      this.FrameText.ChangeStringID(82000007);
      this.App.Sound.Fx.Play(eSFXType.UI, "Lobby_TurnOn");
      this.SetVisualStates();
    }));
    this.PreventSleepLeft.OnClickAsObservable().First<UniRx.Unit>().Repeat<UniRx.Unit>().Subscribe<UniRx.Unit>((System.Action<UniRx.Unit>) (en =>
    {
      UserProperty.PreventSleep = false;
      // These are Unity's SleepTimeout values: -2 (SystemSetting) follows the device setting, and
      // -1 (NeverSleep) keeps the screen awake.
      Screen.sleepTimeout = -2;
      this.PreventSleepText.ChangeStringID(82000006);
      this.App.Sound.Fx.Play(eSFXType.UI, "Lobby_TurnOff");
      this.SetVisualStates();
    }));
    this.PreventSleepRight.OnClickAsObservable().First<UniRx.Unit>().Repeat<UniRx.Unit>().Subscribe<UniRx.Unit>((System.Action<UniRx.Unit>) (en =>
    {
      UserProperty.PreventSleep = true;
      Screen.sleepTimeout = -1;
      this.PreventSleepText.ChangeStringID(82000005);
      this.App.Sound.Fx.Play(eSFXType.UI, "Lobby_TurnOn");
      this.SetVisualStates();
    }));
    this.PushNoticeLeft.OnClickAsObservable().First<UniRx.Unit>().Repeat<UniRx.Unit>().Subscribe<UniRx.Unit>((System.Action<UniRx.Unit>) (en =>
    {
      // Push notice stores only the flag and reports through App.UI.ShowPushConsentResult; no
      // engine setting changes here.
      UserProperty.PushNotice = false;
      this.App.UI.ShowPushConsentResult(false);
      this.PushNoticeText.ChangeStringID(82000006);
      this.App.Sound.Fx.Play(eSFXType.UI, "Lobby_TurnOff");
      this.SetVisualStates();
    }));
    this.PushNoticeRight.OnClickAsObservable().First<UniRx.Unit>().Repeat<UniRx.Unit>().Subscribe<UniRx.Unit>((System.Action<UniRx.Unit>) (en =>
    {
      UserProperty.PushNotice = true;
      this.App.UI.ShowPushConsentResult(false);
      this.PushNoticeText.ChangeStringID(82000005);
      this.App.Sound.Fx.Play(eSFXType.UI, "Lobby_TurnOn");
      this.SetVisualStates();
    }));
    // The restore purchase group is hidden here, and OpenWindow hides its button again on each
    // open.
    this.RestorePurchaseObj.SetActive(false);
    if (PhoneInfo.IsEUCountry())
    {
      this.AgreementEU.gameObject.SetActive(true);
      this.AgreementEU.OnClickAsObservable().First<UniRx.Unit>().Repeat<UniRx.Unit>().Subscribe<UniRx.Unit>((System.Action<UniRx.Unit>) (en =>
      {
        // Each click instantiates a fresh copy of the agreement template under the lobby.
        // SetParent keeps the world placement, so scale and local position are reset to place the
        // copy at the lobby origin at unit size.
        GameObject gameObject = Object.Instantiate<GameObject>(this.App.UIElements.AgreementEU.gameObject);
        gameObject.transform.SetParent(GameHost.Bind.Lobby.transform);
        gameObject.transform.localScale = Vector3.one;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.SetActive(true);
      }));
    }
    else
      this.AgreementEU.gameObject.SetActive(false);
    this.isInitialized = true;
  }

  public void OpenWindow()
  {
    if (!this.isInitialized)
      this.Initialize();
    // Re-read on every open, not only in Initialize, so the label matches PhoneInfo.Language at
    // that moment.
    this.LangText.text = this.App.LanguageWord[PhoneInfo.Language];
    this.RestorePurchase.gameObject.SetActive(false);
    GameHost.LobbyRuler.RequestBeastTouchDisable();
    // The back key runs closeWindow alone, while the Background and Close handlers also pop this
    // entry themselves.
    App.Instance.BackKeyExecute.Push(() => this.closeWindow());
    this.SetVisualStates();
    App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowOpen");
    // Background and Close are enabled only when FadeInWindow's observable emits.
    App.Instance.UI.FadeInWindow(this.gameObject, 16f).Subscribe<UniRx.Unit>((System.Action<UniRx.Unit>) (_ =>
    {
      this.Background.enabled = true;
      this.Close.enabled = true;
    }));
  }

  private void changeLang(eLang changed)
  {
    // PhoneInfo.Language is written before App.ChangeLanguage, so that call and later arrow clicks
    // read the new value.
    PhoneInfo.Language = changed;
    this.LangText.text = this.App.LanguageWord[changed];
    this.App.Sound.Fx.Play(eSFXType.UI, "Lobby_TurnOn");
    this.App.ChangeLanguage(PhoneInfo.Language);
  }

  private void closeWindow()
  {
    // Undoes OpenWindow's setup: it re-enables beast touch and disables the two close buttons
    // until the next fade-in.
    PhoneInfo.SetCurrentConfigData();
    this.gameObject.SetActive(false);
    App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_MenuClick");
    App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowClose");
    this.Background.enabled = false;
    this.Close.enabled = false;
    GameHost.LobbyRuler.RequestBeastTouchEnable();
  }

  private void SetVisualStates()
  {
    this.ChangeLangLeft.image.color = this.ColorEnable;
    this.ChangeLangRight.image.color = this.ColorEnable;
    // In each pair the button that would reselect the current state is greyed and disabled. At 60
    // fps (Frame 1), for example, only the left, 30 fps button stays active.
    if (UserProperty.Frame == 1)
    {
      this.FrameLeft.image.color = this.ColorEnable;
      this.FrameRight.image.color = this.ColorDisable;
      this.FrameLeft.enabled = true;
      this.FrameRight.enabled = false;
      this.FrameText.ChangeStringID(82000007);
    }
    else
    {
      this.FrameLeft.image.color = this.ColorDisable;
      this.FrameRight.image.color = this.ColorEnable;
      this.FrameLeft.enabled = false;
      this.FrameRight.enabled = true;
      this.FrameText.ChangeStringID(82000008);
    }
    // Sleep and push follow the same pattern: true leaves only the left (off) button active.
    if (UserProperty.PreventSleep)
    {
      this.PreventSleepLeft.image.color = this.ColorEnable;
      this.PreventSleepRight.image.color = this.ColorDisable;
      this.PreventSleepLeft.enabled = true;
      this.PreventSleepRight.enabled = false;
      this.PreventSleepText.ChangeStringID(82000005);
    }
    else
    {
      this.PreventSleepLeft.image.color = this.ColorDisable;
      this.PreventSleepRight.image.color = this.ColorEnable;
      this.PreventSleepLeft.enabled = false;
      this.PreventSleepRight.enabled = true;
      this.PreventSleepText.ChangeStringID(82000006);
    }
    if (UserProperty.PushNotice)
    {
      this.PushNoticeLeft.image.color = this.ColorEnable;
      this.PushNoticeRight.image.color = this.ColorDisable;
      this.PushNoticeLeft.enabled = true;
      this.PushNoticeRight.enabled = false;
      this.PushNoticeText.ChangeStringID(82000005);
    }
    else
    {
      this.PushNoticeLeft.image.color = this.ColorDisable;
      this.PushNoticeRight.image.color = this.ColorEnable;
      this.PushNoticeLeft.enabled = false;
      this.PushNoticeRight.enabled = true;
      this.PushNoticeText.ChangeStringID(82000006);
    }
  }

  /// <summary>
  /// Only the right button is shown, and its action is empty; back runs the same empty action.
  /// </summary>
  public void ShowIOSRestoreFail()
  {
    App.Localize lang = App.Instance.Lang;
    UIWindowInfo uiWindowInfo = new UIWindowInfo()
    {
      Title = lang.Word(82000070),
      Content = lang.Word(82000071)
    };
    uiWindowInfo.LBActive = false;
    uiWindowInfo.MBActive = false;
    uiWindowInfo.RBActive = true;
    uiWindowInfo.RBttnText = lang.Word(10);
    uiWindowInfo.RBttnAction = () => {};
    uiWindowInfo.BackAction = () => uiWindowInfo.RBttnAction();
    uiWindowInfo.WidthSize = 150;
    uiWindowInfo.HeightSize = 140;
    App.Instance.UI.ShowPopupWindow(uiWindowInfo);
  }

  public void ShowIOSRestoreNoItem()
  {
    App.Localize lang = App.Instance.Lang;
    UIWindowInfo uiWindowInfo = new UIWindowInfo()
    {
      Title = lang.Word(82000070),
      Content = lang.Word(82000072)
    };
    uiWindowInfo.LBActive = false;
    uiWindowInfo.MBActive = false;
    uiWindowInfo.RBActive = true;
    uiWindowInfo.RBttnText = lang.Word(10);
    uiWindowInfo.RBttnAction = () => {};
    uiWindowInfo.BackAction = () => uiWindowInfo.RBttnAction();
    uiWindowInfo.WidthSize = 150;
    // Same as ShowIOSRestoreFail apart from the message and the height, 95 instead of 140.
    uiWindowInfo.HeightSize = 95;
    App.Instance.UI.ShowPopupWindow(uiWindowInfo);
  }
}
