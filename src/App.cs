/*
 * Boots the game through a single App component and then acts as a shared hub for the rest of the
 * game. Awake prepares the UI and subscribes to the active-scene change. When that change fires,
 * the static handler runs operateSystem as a coroutine: sound, resource linkers into
 * GameHost.GameDB, UI, build info, table parsing, agreement screens and the loading curtain. After
 * that it calls main, or editorMain when an EditorApp was attached. main installs the Escape-key
 * handler, loads user properties and creates the title page, while the rest of the class offers
 * pause counting, time and network checks, the current Page and a Localize helper.
 */
using UnityEngine;
using Allanex.Service;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.SceneManagement;

using Allanex;
using Allanex.DB;
using Allanex.UI;
using Allanex.UI.Binding;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using System.IO;
using UniRx;
using UniRx.Triggers;
using Allanex.TFSDK;

public class App : MonoBehaviour
{
    /// <summary>
    /// Scene loaded additively and made active by EditorMain.
    /// </summary>
    private const string sceneName = "App";
    static private App instance;
    /// <summary>
    /// Finds the App lazily among loaded objects and caches it; throws when more than one exists or
    /// when none is found.
    /// </summary>
    static public App Instance
    {
        get
        {
            if (null == App.instance)
            {
                var instances = UnityEngine.Object.FindObjectsOfType<App>();
                if (1 == instances.Count())
                {
                    App.instance = instances.First();
                }
                else if (1 < instances.Count())
                {
                    throw new UnityException("App 은 하나만 구동 될 수 있습니다.");
                }
            }

            if (null == App.instance)
            {
                throw new UnityException("App이 구동되지 않음.");
            }
            return instance;
        }
    }

    private LogHandler logHandler;

    /// <summary>
    /// Disabled in Awake; GetSceneCamera returns it only for "SubScene_Battle", and LobbyCamera for
    /// any other name.
    /// </summary>
    public Camera BattleCamera;
    public Camera LobbyCamera;

    public SoundSystem Sound;
    public ADService ADs;
    public IAPSystem IAPSystem = new IAPSystem();
    public GameService GameService = new GameService();
    public GetCountryISO GetNativeInfo;
    public UIService UI;

    public LoadingCurtain LoadingCurtain;
    public CanvasScaler LoadingCurtainCanvasScaler;

    /// <summary>
    /// Each bare yield waits one frame. InitializeElements must finish before ProcessAgreements,
    /// because the agreement prompts are instantiated from UIElements.
    /// </summary>
    private IEnumerator operateSystem()
    {
        Sound.Creation(this);
        yield return this.InitializeElements();

        UI.Initialize();
        yield return null;

        UI.MakeBlackOutScreen();
        yield return null;

        BuildInfo.Initiaize();
        loadGameData();

        // Realtime wait, so it is unaffected by Time.timeScale.
        yield return new WaitForSecondsRealtime(0.1f);

        // When parsing failed, the blackout is cleared so the retry popup from loadGameData is
        // visible; boot then waits frame by frame until a retry sets isCorrectTable.
        if (!isCorrectTable)
        {
            UI.ClearBlackOutScreen();
            yield return null;

            while (!isCorrectTable)
                yield return null;
        }

        yield return null;
        // Runs only after tables are parsed and the language from loadGameData is applied.
        yield return this.ProcessAgreements();

        yield return null;
        // The agreement and table steps may have cleared the blackout, so it is put back before
        // the loading curtain starts.
        UI.MakeBlackOutScreen();

        LoadingCurtain.Initialize();
        yield return null;
        LoadingCurtain.FinishInitialize();

        yield return null;
        yield return null;
    }

    /// <summary>
    /// Called from main before the title page. Properties are initialized and loaded, status values
    /// are rebuilt from GameDB, and then the phone's option data is copied over them.
    /// </summary>
    public void InitializeUserProperty()
    {
        UserProperty.InitializeUserProperty();
        UserProperty.LoadUserProperty();

        GameHost.GameDB.ReloadStatusValues();
        this.ApplyUserSetting();
    }

    /// <summary>
    /// Also called on every resume from OnApplicationPause, so the stored options are reapplied
    /// after the app returns.
    /// </summary>
    public void ApplyUserSetting()
    {
        var optionData = PhoneInfo.OptionData;
        UserProperty.BGM = optionData.BGM;
        UserProperty.SFX = optionData.SFX;
        UserProperty.Frame = optionData.Frame;
        UserProperty.PreventSleep = optionData.PreventSleep;
        UserProperty.PushNotice = optionData.PushNotice;

        UserProperty.DidRating = optionData.DidRating;

        Sound.Bgm.Volumn = UserProperty.BGM;
        Sound.Fx.Volumn = UserProperty.SFX;

        // A Frame value of 1 gives 60 fps; any other value gives 30.
        if (UserProperty.Frame == 1)
        {
            Application.targetFrameRate = 60;
        }
        else
        {
            Application.targetFrameRate = 30;
        }


        if (true == UserProperty.PreventSleep)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        else
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    /// <summary>
    /// Each linked asset name is split on underscores and its second segment becomes the integer
    /// key; for example "x_12" gives key 12. A name with no underscore, a non-numeric segment, a
    /// non-GameObject item or a duplicate key throws.
    /// </summary>
    private void initializeResouceLinkerElement(ResourceLinker source, Dictionary<int, GameObject> destDic)
    {
        foreach (var item in source.LinkList)
        {
            var name = item.name;
            var numbers = name.Split('_');
            name = numbers[1];
            var cardID = Convert.ToInt32(name);
            var prefab = (GameObject)item;
            destDic.Add(cardID, prefab);
        }
    }
    /// <summary>
    /// Same key parsing as above, but each prefab is wrapped in a TroopDB together with its
    /// TroopPredefinedData component.
    /// </summary>
    private void initializeTroopResouceLinkerElement(ResourceLinker source, Dictionary<int, TroopDB> destDic)
    {
        foreach (var item in source.LinkList)
        {
            var name = item.name;
            var numbers = name.Split('_');
            name = numbers[1];
            var cardID = Convert.ToInt32(name);
            var prefab = (GameObject)item;
            var elem = prefab.GetComponent<TroopPredefinedData>();
            TroopDB myeleme = new TroopDB(elem, prefab);

            destDic.Add(cardID, myeleme);
        }
    }

    public Camera GetSceneCamera(string sceneName)
    {
        if ("SubScene_Battle" == sceneName)
            return BattleCamera;
        return LobbyCamera;
    }

    /// <summary>
    /// Both results are discarded; each check shows its own popup on failure.
    /// </summary>
    public void CheckEnvironment()
    {
        CheckTime();
        CheckNetwork();
    }

    /// <summary>
    /// Fails when the last save time is later than the current UTC time. On Android the left button
    /// quits the app; on every platform the right button marks the error as Ignored. Returns false
    /// while the popup is shown.
    /// </summary>
    public bool CheckTime()
    {
        if (IsSafeTime() == false)
        {
            var title = Lang.Word(90000001);
            var content = Lang.Word(90000002);
            var info = new UIWindowInfo() { Title = title, Content = content };

            if (Application.platform == RuntimePlatform.Android)
            {
                info.LBttnText = Lang.Word(90000003);
                info.LBActive = true;
                info.LBttnAction = () => { Application.Quit(); };
            } else {
                info.LBActive = false;
            }

            info.RBActive = true;
            info.RBttnText = Lang.Word(90000004);
            info.RBttnAction = () =>
            {
                TimeErrorCode = eErrorTime.Ignored;
            };

            UI.ShowPopupWindow(info);
            return false;
        }

        TimeErrorCode = eErrorTime.Passed;
        return true;
    }

    /// <summary>
    /// The retry shows the blocker and creates a temporary object whose update stream fires after
    /// one second; it then dismisses the blocker and checks again, so a still-offline device gets
    /// the popup again. The object is destroyed inside the callback, which ends its update stream.
    /// </summary>
    public bool CheckNetwork()
    {
        return CheckNetwork(() =>
        {
            UI.CallBlocker(true);

            var waitObj = new GameObject("Wait");
            waitObj.UpdateAsObservable().DelaySubscription(TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                UI.DismissBlocker();

                CheckNetwork();
                Destroy(waitObj);
            });
        });
    }

    /// <summary>
    /// Only NotReachable counts as offline; any other reachability state passes.
    /// </summary>
    public bool CheckNetwork(System.Action onRetry)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            this.ShowNetworkWarning(onRetry);
            return false;
        }

        return true;
    }

    /// <summary>
    /// The middle button runs onRetry. The right button and the back action both set TimeErrorCode
    /// to Ignored, as the time popup does.
    /// </summary>
    public void ShowNetworkWarning(System.Action onRetry)
    {
        UIWindowInfo info = new UIWindowInfo
        {
            Title = Lang.Word(90000001),
            Content = Lang.Word(90000012)
        };

        info.LBActive = false;

        info.MBActive = true;
        info.MBttnText = Lang.Word(90000005);
        info.MBttnAction = () =>
        {
            onRetry();
        };

        info.RBActive = true;
        info.RBttnText = Lang.Word(90000004);
        info.RBttnAction = () =>
        {
            TimeErrorCode = eErrorTime.Ignored;
        };


        info.BackAction = () => { TimeErrorCode = eErrorTime.Ignored; };
        info.WidthSize = 155;
        info.HeightSize = 100;

        UI.ShowPopupWindow(info);
    }

    /// <summary>
    /// Fills the GameDB dictionaries from four resource linkers, then loads the element assets. A
    /// duplicate or malformed asset name in any linker throws here and stops the boot.
    /// </summary>
    private IEnumerator InitializeElements()
    {
        yield return null;
        var wreckResLinker = Assets.GetElement<ResourceLinker>("WreckResourceLinker");
        var bollardpResLinker = Assets.GetElement<ResourceLinker>("BollardResourceLinker");
        var probResLinker = Assets.GetElement<ResourceLinker>("ProbResourceLinker");
        var troopResLinker = Assets.GetElement<ResourceLinker>("TroopResourceLinker");
        this.initializeResouceLinkerElement(wreckResLinker, GameHost.GameDB.WreckDic);
        this.initializeResouceLinkerElement(bollardpResLinker, GameHost.GameDB.BollardDic);
        this.initializeResouceLinkerElement(probResLinker, GameHost.GameDB.ProbDic);
        this.initializeTroopResouceLinkerElement(troopResLinker, GameHost.GameDB.TroopDBDic);
        FXElements = Assets.GetElement<FXElements>("FXElements");
        UIElements = Assets.GetElement<UIElements>("UIElements");
        BeastElements = Assets.GetElement<BeastElements>("BeastElements");
        BossElements = Assets.GetElement<BossElements>("BossElements");
        MapElements = Assets.GetElement<MapElements>("MapElements");
        SpawnElements = Assets.GetElement<SpawnTemplateElements>("SpawnTemplateElements");
        ProjectilePlayerElements = Assets.GetElement<ProjectilePlayerElements>("ProjectilePlayerElements");

        BeastElements.InitializeElement();
        // Boss elements also register into GameHost.GameDB.BossDic.
        BossElements.InitializeElement(GameHost.GameDB.BossDic);
        MapElements.InitializeElement();
        SpawnElements.InitializeElement();
        UIElements.InitializeElement();

        yield return null;
    }

    /// <summary>
    /// Raises RequestWaitBackkey, which makes the Escape handler in main ignore presses while the
    /// value is above zero.
    /// </summary>
    private void Awake()
    {
        UI.PopupWindow.gameObject.SetActive(false);
        UI.SelectDataWindow.gameObject.SetActive(false);

        UI.MakeBlackOutScreen();

        Input.multiTouchEnabled = false;
        RequestWaitBackkey++;
        logHandler = new LogHandler();

        CurrentScene = eScene.Initialize;
        TimeErrorCode = eErrorTime.Unknown;
        PhoneInfo.InitializeScreenInfo();

        BattleCamera.enabled = false;

        Application.targetFrameRate = 60;

        // Boot is deferred until the active scene changes; see activated.
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += activated;

        UI.DismissBlocker();
    }

    /// <summary>
    /// Unsubscribes first so later scene changes don't start the boot again. When operateSystem
    /// completes, main runs, or editorMain runs if EditorMain set Editor.
    /// </summary>
    static private void activated(Scene previous, Scene current)
    {
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged -= activated;
        var app = App.Instance;

        Observable.FromCoroutine(app.operateSystem).Subscribe(_ =>
        {
            if (app.Editor == null)
            {
                app.main();
            }
            else
            {
                app.editorMain();
            }
        });
    }

    /// <summary>
    /// Korean agreement first, then EU. A prompt is instantiated under App, and the coroutine polls
    /// the matching IsAgreed flag every frame until it turns true; with no prompt needed, the flag
    /// is set true directly.
    /// </summary>
    private IEnumerator ProcessAgreements()
    {
        if (PhoneInfo.IsKRAgreementAccepted == false)
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                UI.ClearBlackOutScreen();
                IsAgreedKR = false;

                var agreeUIObj = Instantiate(UIElements.AgreementKR.gameObject);
                agreeUIObj.transform.SetParent(transform);
                agreeUIObj.transform.localScale = Vector3.one;
                agreeUIObj.transform.localPosition = Vector3.zero;
                agreeUIObj.SetActive(true);
                UI.SetUIRatio();

                yield return null;
                while (!IsAgreedKR)
                    yield return null;

                yield return null;

                // After the Korean agreement it also waits until the splash is no longer active.
                UI.ShowPushConsentResult(true);

                while (UI.Splash.IsActive)
                    yield return null;
            }
            else
                IsAgreedKR = true;
        }

        if (PhoneInfo.IsEUAgreementAccepted == false)
        {
            // Blocks the boot until a country code arrives. The value "empty" means it waits for
            // the locale-based code as well.
            while (string.IsNullOrEmpty(this.GetNativeInfo.CountryISOCode))
                yield return null;

            if (this.GetNativeInfo.CountryISOCode == "empty")
            {
                while (string.IsNullOrEmpty(this.GetNativeInfo.CountryISOCodeByLocale))
                    yield return null;
            }
            yield return new WaitForSeconds(0.1f);
            if (PhoneInfo.IsEUCountry())
            {
                UI.ClearBlackOutScreen();
                IsAgreedEU = false;

                var agreeUIObj = Instantiate(UIElements.AgreementEU.gameObject);
                agreeUIObj.transform.SetParent(transform);
                agreeUIObj.transform.localScale = Vector3.one;
                agreeUIObj.transform.localPosition = Vector3.zero;
                agreeUIObj.SetActive(true);
                UI.SetUIRatio();

                yield return null;
                while (!IsAgreedEU)
                    yield return null;
            }
            else
                IsAgreedEU = true;
        }
    }

    /// <summary>
    /// Polled by ProcessAgreements; it sets them false before showing a prompt.
    /// </summary>
    public bool IsAgreedKR { get; set; }
    public bool IsAgreedEU { get; set; }

    /// <summary>
    /// Set to Initialize in Awake; the Escape handler and OnApplicationPause branch on it.
    /// </summary>
    public eScene CurrentScene { get; set; }
    /// <summary>
    /// Unknown after Awake, Passed after a successful time check, Ignored when the user dismisses
    /// the time or network popup.
    /// </summary>
    public eErrorTime TimeErrorCode { get; set; }

    /// <summary>
    /// Keeps the sending MIC private and exposes only its Broadcaster.
    /// </summary>
    private Broadcaster<BeastCompInfo>.MIC onBeastCompositeMIC = new Broadcaster<BeastCompInfo>.MIC();
    public Broadcaster<BeastCompInfo> OnBeastComposite { get { return this.onBeastCompositeMIC.Broadcaster; } }

    public class BeastCompInfo
    {
        public int BeastID;
        public Vector3 Pos;
    }

    private Broadcaster<int>.MIC onNewBeastArrivedMIC = new Broadcaster<int>.MIC();
    public Broadcaster<int> OnNewBeastArrived { get { return this.onNewBeastArrivedMIC.Broadcaster; } }

    public FXElements FXElements { get; private set; }
    public UIElements UIElements { get; private set; }
    public BeastElements BeastElements { get; private set; }
    public BossElements BossElements { get; private set; }
    public MapElements MapElements { get; private set; }
    public SpawnTemplateElements SpawnElements { get; private set; }
    public ProjectilePlayerElements ProjectilePlayerElements { get; private set; }

    /// <summary>
    /// While above zero, Escape presses are ignored.
    /// </summary>
    public int RequestWaitBackkey { get; set; }
    /// <summary>
    /// Escape pops and runs the top action, so the most recently pushed action runs first and each
    /// press consumes exactly one.
    /// </summary>
    public Stack<System.Action> BackKeyExecute = new Stack<System.Action>();
    public System.DateTime LastSeenInterstitialADTime { get; set; }
    /// <summary>
    /// Starts as an empty delegate, so invoking it before anything is assigned does nothing.
    /// </summary>
    public System.Action OnLobbyPageStarted = () => { };

    /// <summary>
    /// No Escape handler is installed on iPhone. First().Repeat() resubscribes after every press.
    /// </summary>
    private void main()
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            Observable.EveryUpdate().Where(x => Input.GetKeyUp(KeyCode.Escape)).First().Repeat().Subscribe(_ =>
            {
                if (0 < RequestWaitBackkey)
                {
                    return;
                }

                if (true == UI.Blocker.IsActive)
                    return;

                // With an empty action stack, Escape acts only in World or Title. In World, tab 0
                // saves all data and shows the exit window, while any other tab switches back to
                // tab 0; Title shows the exit window; every other scene does nothing.
                if (0 == BackKeyExecute.Count)
                {
                    if (eScene.World == CurrentScene || eScene.Title == CurrentScene)
                    {
                        if (eScene.World == CurrentScene)
                        {
                            var menu = GameHost.Bind.Lobby.MainMenu;
                            if (true == menu.IsSelectedTabIndex(0))
                            {
                                UserProperty.SaveAllData();
                                UI.ShowGameExitWindow(() =>
                                {

                                });
                            }
                            else
                            {
                                menu.RequestActiveTab(0);
                            }
                        }
                        else
                        {
                            UI.ShowGameExitWindow(() =>
                            {
                            });
                        }
                    }
                }
                else
                {
                    BackKeyExecute.Pop()();
                }
            });

        }

        InitializeUserProperty();
        // The Page constructor registers the new title page as CurrentPage.
        new TitlePage(this); //Title
    }

    /// <summary>
    /// Written by loadGameData and polled by operateSystem.
    /// </summary>
    bool isCorrectTable = false;

    /// <summary>
    /// The language is applied whether or not parsing succeeded. On failure the popup's action
    /// waits one second using the same temporary-object pattern as CheckNetwork and then parses
    /// again; each failure shows the popup again.
    /// </summary>
    private void loadGameData()
    {
        isCorrectTable = GameHost.GameDB.ParseTables();

        eLang lang = PhoneInfo.Language;
        this.ChangeLanguage(lang);

        if (isCorrectTable)
        {
            return;
        }

        this.UI.ShowCheckDataPopup(() =>
        {
            UI.CallBlocker(true);

            var waitObj = new GameObject("Wait");
            waitObj.UpdateAsObservable().DelaySubscription(TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                UI.DismissBlocker();

                this.loadGameData();
                Destroy(waitObj);
            });
        });
    }

    public System.DateTime CurrentTime { get { return DateTime.UtcNow; } }
    /// <summary>
    /// Negative when the clock is behind the last save time.
    /// </summary>
    public TimeSpan LeaveTime { get { return CurrentTime - UserProperty.LastSavedTime; } }
    public bool IsTimeInitialized { get; set; }
    // >> Pause and resume the game.
    private int requestPauseGame = 0;  // If pause count is not 0, app is paused.
    public bool IsPaused { get { return requestPauseGame > 0; } }

    public System.DateTime LastLootGoldTime { get; set; }

    /// <summary>
    /// Calls must be paired with RequestResumeGame. Only the first request, when the count goes
    /// from 0 to 1, changes Time.timeScale; nested requests only count.
    /// </summary>
    public void RequestPauseGame()
    {
        this.requestPauseGame++;
        this.PauseApp();
    }

    public void RequestResumeGame()
    {
        this.requestPauseGame--;
        this.ResumeApp();
    }

    private void PauseApp()
    {
        if (this.requestPauseGame == 1)
        {
            Time.timeScale = 0.000001f;
        }
    }

    /// <summary>
    /// Does nothing while any request is still outstanding. Once the count falls to zero, speed is
    /// handed back to GameHost.GameDB.SetGameSpeedBuff(true) rather than setting Time.timeScale
    /// here.
    /// </summary>
    private void ResumeApp()
    {
        if (this.requestPauseGame > 0)
        {
            return;
        }
        GameHost.GameDB.SetGameSpeedBuff(true);
    }

    /// <summary>
    /// For example, a save at 10:00 UTC with a current time of 09:50 UTC gives false.
    /// </summary>
    public bool IsSafeTime()
    {
        if (UserProperty.LastSavedTime <= CurrentTime)
            return true;
        return false;
    }

    /// <summary>
    /// On pause it saves data when Tutorial is 2000 in World, notifies the page and pauses in
    /// World. On resume it skips everything while no page exists or boot is still in Initialize;
    /// otherwise it resumes in World, reapplies settings and wakes the page.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            if (UserProperty.Tutorial == 2000 && App.Instance.CurrentScene == eScene.World)
                UserProperty.SaveAllData();

            if (CurrentPage != null)
                CurrentPage.OnApplicationFocusOut();

            if (eScene.World == CurrentScene)
            {
                this.RequestPauseGame();
            }
        }
        else
        {
            if (CurrentPage == null || CurrentScene == eScene.Initialize)
                return;

            if (eScene.World == CurrentScene)
            {
                this.RequestResumeGame();
            }
            ApplyUserSetting();
            CurrentPage.OnApplicationWakeUp();
        }
    }

    /// <summary>
    /// Removes the file at ADServiceRewardVideo.CheckCrachFilePath if it is present.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (File.Exists(ADServiceRewardVideo.CheckCrachFilePath))
            File.Delete(ADServiceRewardVideo.CheckCrachFilePath);
    }
    /// <summary>
    /// Null in a normal run, so activated calls main.
    /// </summary>
    public EditorApp Editor { get; private set; }
    /// <summary>
    /// Only in play mode. Loads the App scene additively, attaches the editor and makes that scene
    /// active, which raises activeSceneChanged for the handler subscribed in Awake and so leads to
    /// editorMain.
    /// </summary>
    public static void EditorMain(EditorApp editor)
    {
        if (Application.isPlaying)
            Assets.LoadLevelAdditive(sceneName, () =>
            {
                App.Instance.Editor = editor;
                UnityEngine.SceneManagement.SceneManager.SetActiveScene(UnityEngine.SceneManagement.SceneManager.GetSceneByName(sceneName));
            });
    }
    /// <summary>
    /// Runs instead of main; because its body is empty, no back-key handler, user properties or
    /// title page are set up.
    /// </summary>
    private void editorMain()
    {
    }
    /// <summary>
    /// Set only by the Page constructor.
    /// </summary>
    public Page CurrentPage { get; private set; }
    /// <summary>
    /// Constructing a page makes it current. It first signals the previous page's onDisposed MIC,
    /// so listeners on the old page's OnDisposed learn that it was replaced.
    /// </summary>
    public abstract class Page
    {
        public readonly App App;
        public readonly Broadcaster OnDisposed;
        protected Broadcaster.MIC onDisposedMIC = new Broadcaster.MIC();
        public Page(App app)
        {
            this.App = app;
            this.OnDisposed = this.onDisposedMIC.Broadcaster;

            if (app.CurrentPage != null)
                app.CurrentPage.onDisposedMIC.Say();
            app.CurrentPage = this;
        }
        public abstract void OnApplicationFocusOut();
        public abstract void OnApplicationWakeUp();
    }

    /// <summary>
    /// Thresholds for Localize.Unit. Each "100" value is 100 of its unit, where output switches
    /// from one decimal to whole numbers; kilo10 keeps values below 10,000 printed in full.
    /// </summary>
    private const double kilo = 1000d;
    private const double kilo10 = 10000d;
    private const double kilo100 = 100000d;
    private const double mill = 1e+06;
    private const double mill100 = 1e+08;
    private const double bill = 1e+09;
    private const double bill100 = 1e+11;
    private const double trill = 1e+12;
    private const double trill100 = 1e+14;
    private const double quadrill = 1e+15;
    private const double quadrill100 = 1e+17;

    public Localize Lang { get; private set; }
    /// <summary>
    /// The language field is static, so constructing a new Localize changes the language for every
    /// existing instance as well.
    /// </summary>
    public class Localize
    {
        static private eLang lang;
        public Localize(eLang _lang)
        {
            lang = _lang;
        }
        public eLang Current
        {
            get { return lang; }
        }
        /// <summary>
        /// Looks up the entry for the id in GameHost.GameDB.LocalizeDic and returns its word for
        /// the current language.
        /// </summary>
        public string Word(int stringID)
        {
            return GameHost.GameDB.LocalizeDic[stringID].Word[lang];
        }
        /// <summary>
        /// Uses the largest threshold the value reaches and divides by that unit, showing one
        /// decimal below 100 units and whole numbers from 100 up. For example, 2,500,000 gives
        /// "2.5" plus Word(90000002), and 150,000 gives "150" plus Word(90000001). Values below
        /// 10,000, including all negative values, are truncated to int and printed with separators,
        /// so 9,876.5 gives "9,876".
        /// </summary>
        public string Unit(double digit)
        {
            if (quadrill <= digit)
            {
                var unit = digit / quadrill;
                if (quadrill100 <= digit)
                    return String.Format("{0:#,###}{1}", unit, Word(90000005));
                return String.Format("{0:#,###.#}{1}", unit, Word(90000005));
            }
            else if (trill <= digit)
            {
                var unit = digit / trill;
                if (trill100 <= digit)
                    return String.Format("{0:#,###}{1}", unit, Word(90000004));
                return String.Format("{0:#,###.#}{1}", unit, Word(90000004));
            }
            else if (bill <= digit)
            {
                var unit = digit / bill;
                if (bill100 <= digit)
                    return String.Format("{0:#,###}{1}", unit, Word(90000003));
                return String.Format("{0:#,###.#}{1}", unit, Word(90000003));
            }
            else if (mill <= digit)
            {
                var unit = digit / mill;
                if (mill100 <= digit)
                    return String.Format("{0:#,###}{1}", unit, Word(90000002));
                return String.Format("{0:#,###.#}{1}", unit, Word(90000002));
            }
            else if (kilo10 <= digit)
            {
                var unit = digit / kilo;
                if (kilo100 <= digit)
                    return String.Format("{0:#,###}{1}", unit, Word(90000001));
                return String.Format("{0:#,###.#}{1}", unit, Word(90000001));
            }
            return String.Format("{0:#,##0}", (int)(digit));
        }
        /// <summary>
        /// With shorten false, values below one billion are printed in full; for example
        /// 123,456,789 gives "123,456,789", where the shortened form would be "123" plus the
        /// million word.
        /// </summary>
        public string Gold(long digit, bool shorten = true)
        {
            if (false == shorten)
            {
                if (digit < bill)
                    return String.Format("{0:#,##0}", digit);
                else
                    return Unit(digit);
            }
            return Unit(digit);
        }
        /// <summary>
        /// A day count is rounded up when more than 20 leftover hours remain. For example, 2,700
        /// minutes (1 day 21 hours) gives 2 days, 1,290 minutes (21.5 hours) gives 1 day, 300
        /// minutes gives 5 hours, and 45 minutes gives 45 with the minute word.
        /// </summary>
        public string TimeMinToDD(int digit)
        {
            TimeSpan time = TimeSpan.FromMinutes(digit);
            int day = time.Days;
            int hour = time.Hours;
            if (day != 0)
            {
                if (hour > 20)
                    day++;
                return string.Format(Word(90000011), day);
            }
            else if (hour > 20)
                return string.Format(Word(90000011), 1);
            else if (hour != 0)
                return string.Format(Word(90000012), hour);
            else
                return string.Format(Word(90000013), digit);
        }
        /// <summary>
        /// Hours is the hour component without days, so 1,500 minutes gives 1 hour and 1,440
        /// minutes falls through to the minute word with 1440.
        /// </summary>
        public string TimeMinToHH(int digit)
        {
            TimeSpan time = TimeSpan.FromMinutes(digit);
            int hour = time.Hours;
            if (hour != 0)
                return string.Format(Word(90000012), hour);
            else
                return string.Format(Word(90000013), digit);
        }
        public string TimeSecToHHMMSS(double digit)
        {
            return TimeSecToHHMMSS((int)digit);
        }
        /// <summary>
        /// Hours appear only when nonzero and are zero-padded below 10, so 3,725 seconds gives
        /// "01:02:05" and 125 gives "02:05". Days are dropped, so 90,000 seconds gives "01:00:00".
        /// </summary>
        public string TimeSecToHHMMSS(int digit)
        {
            string timeH = string.Empty;
            string timeM = string.Empty;
            string timeS = string.Empty;
            TimeSpan time = TimeSpan.FromSeconds(digit);

            if (time.Hours > 0)
            {
                if (time.Hours > 9 || time.Hours < 0) timeH = string.Format("{0}:", time.Hours);
                else timeH = string.Format("0{0}:", time.Hours);
            }
            timeM = string.Format("{0:00}:", time.Minutes);
            timeS = string.Format("{0:00}", time.Seconds);
            return string.Format("{0}{1}{2}", timeH, timeM, timeS);
        }
        /// <summary>
        /// When both parts are nonzero, the minute word's placeholder is renumbered to {1} so that
        /// one Format call fills both; for example, 90 minutes gives hour 1 and minute 30. Zero
        /// minutes gives the hour word only, and 0 gives the minute word with 0.
        /// </summary>
        public string TimeMinToHHMM(int digit)
        {
            TimeSpan time = TimeSpan.FromMinutes(digit);
            var word = string.Empty;
            int hour = time.Hours;
            int min = time.Minutes;
            if (hour != 0 && min != 0)
            {
                word = string.Format("{0} {1}", Word(90000012), Word(90000013).Replace("{0}", "{1}"));
                return string.Format(word, hour, min);
            }
            else if (hour != 0 && min == 0)
                return string.Format(Word(90000012), hour);
            else if (hour == 0 && min != 0)
                return string.Format(Word(90000013), min);
            else
                return string.Format(Word(90000013), min);

        }
    }

    /// <summary>
    /// Raised by ChangeLanguage.
    /// </summary>
    public Broadcaster<eLang> OnChangeLang { get { return onChangeLang.Broadcaster; } }
    private Broadcaster<eLang>.MIC onChangeLang = new Broadcaster<eLang>.MIC();
    public Dictionary<eLang, string> LanguageWord = new Dictionary<eLang, string>()
    {
        {eLang.KR, "한국어"},
        {eLang.EN , "English"},
        {eLang.JP , "日本語"},
        {eLang.ZhHant , "繁體"},
        {eLang.DE , "Deutsch"},
        {eLang.FR , "Français"},
        {eLang.ZhHans , "简体"},
        {eLang.ES , "Español"},
        {eLang.RU , "Русский"},
        {eLang.PT , "Português"}
    };

    /// <summary>
    /// Replaces Lang before broadcasting, so listeners that read App.Lang already see the new
    /// language.
    /// </summary>
    public void ChangeLanguage(eLang _lang)
    {
        Lang = new Localize(_lang);

        this.onChangeLang.Say(_lang);
    }

}
