/*
 * Loads the world scene with its battle and lobby subscenes and runs the lobby. The constructor
 * mutes effects, starts the loading curtain and loads the scenes; once loaded it hands the bind to
 * GameHost and calls initializeUIs, which starts worldLoading and registers the curtain's
 * load-complete handler. worldLoading runs the setup stages in order while raising Process, and
 * its final Process of 2 lets that handler mark the scene as World and, outside the tutorial, open
 * pending windows and pay offline gold. bindMainGUI keeps the candy, gold and meat labels counting
 * toward their values.
 */
using UnityEngine;
using System;
using System.Collections;
using UniRx;
using Allanex.Service;

public class WorldPage : App.Page
{
    SceneAsset < Scene_World > mainAsset = new SceneAsset < Scene_World > ( "Scene_World" );
    Scene_World bind;

    /// <summary>
    /// Each cached value is the number a label shows, and its flag is true while that resource's
    /// count-up coroutine runs, so at most one runs per resource.
    /// </summary>
    long cachedCandy;
    bool inCandyEvent;
    long cachedGold;
    bool inGoldEvent;
    long cachedMeat;
    bool inMeatEvent;


    public WorldPage ( App app ) : base ( app )
    {
        // Effects stay muted until worldLoading completes and its subscriber unmutes them.
        App.Instance.Sound.Fx.Mute = true;
        // Raised here and set back to zero by the load-complete handler, which skips that reset in
        // the tutorial.
        App.RequestWaitBackkey++;

        // The curtain fades in (resetting Process), then shows worldLoading's progress and raises
        // OnLoadFXComplete once Process passes 1.
        Observable.FromCoroutine ( App.LoadingCurtain.LoadScreenFadeIn )
                  .Subscribe ( _ => Observable.FromCoroutine ( App.LoadingCurtain.Loading ).Subscribe () );

        // SubSceneBindObj is indexed with the same names as these additive subscenes, so renaming
        // a subscene means changing both strings.
        mainAsset.GetLoadObservableWithAddLevel ( 
                "SubScene_Battle", "SubScene_Lobby" )
                 .DoOnCompleted ( () =>
                 {
                     GameObject obj_Lobby = mainAsset.SubSceneBindObj [ "SubScene_Lobby" ];
                     GameObject obj_Battle = mainAsset.SubSceneBindObj [ "SubScene_Battle" ];

                     mainAsset.Bind.Lobby = obj_Lobby.GetComponent < SubScene_Lobby >();
                     mainAsset.Bind.Battle = obj_Battle.GetComponent < SubScene_Battle >();

                     // GameHost must hold the bind before initializeUIs, because worldLoading
                     // reaches the lobby through GameHost.Bind.
                     GameHost.SetBind ( mainAsset.Bind );

                     initializeUIs();

                     obj_Lobby.SetActive ( true );
                     obj_Battle.SetActive ( true );

                     obj_Lobby.transform.position = Vector3.zero;
                     obj_Battle.transform.position = Vector3.zero;
                 } )
                 .Subscribe();

        Input.multiTouchEnabled = false;

        App.UI.SetCameraFarClipRestore();
        App.UI.ClearBlackOutScreen();
    }

    public override void OnApplicationFocusOut () { }

    /// <summary>
    /// Offline gold is granted on wake-up only while the world scene is current, which keeps the
    /// title or loading screens from granting it. It is paid on the next frame: its save moves
    /// LastSavedTime to now, and the creator's own resume handler must first count its stacks
    /// from the old time.
    /// </summary>
    public override void OnApplicationWakeUp ()
    {
        if ( App.CurrentScene != eScene.World ) return;
        Observable.EveryUpdate().First().Subscribe ( _ => GetOfflineGold() );
    }

    void initializeUIs ()
    {
        // worldLoading waits with scaled WaitForSeconds, so a timeScale left at zero by an earlier
        // screen would stall loading; it is reset to 1 first.
        Time.timeScale = 1f;
        bind = mainAsset.Bind;

        App.UI.SetUIRatio();
        // Input is blocked until worldLoading dismisses the blocker near its end.
        App.UI.CallBlocker ( true );
        if ( !UserProperty.IsOnTutorial )
        {
            GoogleMobileAd.Init();
            App.ADs.InitializeRewardVideo();
        }

        // The subscriber runs once, after the last stage of worldLoading; that is where effects
        // are unmuted.
        IDisposable loadingDispose = Observable.FromCoroutine ( worldLoading )
                                      .Subscribe ( _ => {
                                          App.OnLobbyPageStarted();
                                          App.Instance.Sound.Fx.Mute = false;
                                          UserProperty.AddBeastStackForSleepTime();
                                          System.GC.Collect();
                                      } );
        OnDisposed.SubscribeOnce ( loadingDispose.Dispose );

        // The curtain raises this after Process passes 1, which worldLoading causes by setting it
        // to 2 at its end.
        App.LoadingCurtain.OnLoadFXComplete += () =>
        {
            // OnApplicationWakeUp checks this value, so offline gold on wake-up is paid only once
            // the scene is World.
            App.CurrentScene = eScene.World;
            App.Sound.Bgm.Change ( "BGM", 0f );

            if ( UserProperty.IsOnTutorial )
            {
                // In the tutorial the handler stops here, leaving the back-key wait count raised.
                return;
            }

            App.IAPSystem.CheckRecoveryProduct();
            GameHost.LobbyRuler.ShowAccountLevelUpWindow();
            GameHost.LobbyRuler.ShowNewBeastWindow();
            GetOfflineGold();
            App.RequestWaitBackkey = 0;
        };
    }

    /// <summary>
    /// Each stage waits a frame, sets Process and waits 0.05 s before running, so the curtain shows
    /// the new value before the stage's work; the stages run in this fixed order, e.g.
    /// GameHost.Initialize before LoadBeasts and InitializeBattle.
    /// </summary>
    IEnumerator worldLoading ()
    {
        App.LoadingCurtain.Process = 0.05f;
        yield return new WaitForSeconds ( 0.05f );
        bind.Lobby.OptionWindow.gameObject.SetActive ( false );
        App.BattleCamera.enabled = true;
        App.LobbyCamera.clearFlags = CameraClearFlags.Depth;

        yield return null;
        App.LoadingCurtain.Process = 0.1f;
        yield return new WaitForSeconds ( 0.05f );
        bind.Initialize();

        yield return null;
        App.LoadingCurtain.Process = 0.13f;
        yield return new WaitForSeconds ( 0.05f );
        bindMainGUI();

        yield return null;
        yield return null;
        App.LoadingCurtain.Process = 0.15f;
        yield return new WaitForSeconds ( 0.05f );
        GameHost.Initialize();

        yield return null;
        App.LoadingCurtain.Process = 0.28f;
        yield return new WaitForSeconds ( 0.05f );
        GameHost.LobbyRuler.LoadBeasts();
        GameHost.LobbyRuler.LateInitialize();

        yield return null;
        App.LoadingCurtain.Process = 0.54f;
        yield return new WaitForSeconds ( 0.05f );
        GameHost.InitializeBattle();

        yield return null;
        App.LoadingCurtain.Process = 0.68f;
        yield return new WaitForSeconds ( 0.05f );
        GameHost.InitializeSubscribes();

        yield return null;
        App.LoadingCurtain.Process = 0.7f;
        yield return new WaitForSeconds ( 0.05f );
        // Activates tabs 2 and 3 with Process at 0.72 and 0.73; tab 0 is made active afterwards at
        // 0.82.
        for ( int page=2; page<4; ++page )
        {
            yield return null;
            App.LoadingCurtain.Process = 0.7f + 0.01f * page;
            yield return new WaitForSeconds ( 0.05f );
            bind.Lobby.MainMenu.RequestActiveTab ( page );
            yield return new WaitForSeconds ( 0.05f );
        }

        yield return null;
        App.LoadingCurtain.Process = 0.82f;
        yield return new WaitForSeconds ( 0.05f );
        bind.Lobby.MainMenu.RequestActiveTab ( 0 );

        yield return null;
        App.LoadingCurtain.Process = 0.93f;
        yield return new WaitForSeconds ( 0.05f );
        GameHost.Bind.Lobby.ActiveLockButton ();

        yield return null;
        App.UI.DismissBlocker();

        yield return null;
        GameHost.GameDB.ReloadBuffIcons();

        // In the tutorial, the tutorial is initialized at Process 0.99 before the jump to 2.
        // Otherwise it is destroyed, support-fire buttons are unlocked, and the IAP check runs one
        // frame after Process reaches 2.
        if ( UserProperty.IsOnTutorial )
        {
            App.LoadingCurtain.Process = 0.99f;
            yield return new WaitForSeconds ( 0.05f );
            bind.Lobby.Tutorial.Initialize();
            
            yield return null;
            App.LoadingCurtain.Process = 2f;
            yield return null;
        }
        else
        {
            bind.Lobby.Tutorial.DestroyTutorial();
            this.unlockFactor ();

            yield return null;
            System.GC.Collect();
            yield return new WaitForSeconds ( 0.1f );
            yield return null;
            App.LoadingCurtain.Process = 2f;
            
            yield return null;
            // 환불체크 및 미지급 인앱 체크
            GameHost.Bind.IAPChecker.CheckIAPService( GameHost.LobbyRuler.ShopIAPPart.ShowIAPSuccess );
        }
    }

    /// <summary>
    /// Each support-fire button is enabled independently when the account level reaches the level
    /// stored for its item, e.g. level 10 with thresholds 5, 10 and 15 enables DropFire and Healer
    /// only. The dictionary indexer throws if an item has no entry.
    /// </summary>
    void unlockFactor ()
    {
        int level = UserProperty.AccountLevel.Value;
        if ( level >= GameHost.GameDB.BattleFuncActiveDic [ eBattleItem.GoldSupportPowerA ] )
        {
            GameHost.Bind.Battle.UISupportFires.SetActiveButtons ( eSupportFire.DropFire, true, false );
        }
        if ( level >= GameHost.GameDB.BattleFuncActiveDic [ eBattleItem.GoldSupportPowerB ] )
        {
            GameHost.Bind.Battle.UISupportFires.SetActiveButtons ( eSupportFire.Healer, true, false );
        }
        if ( level >= GameHost.GameDB.BattleFuncActiveDic [ eBattleItem.GoldSupportPowerC ] )
        {
            GameHost.Bind.Battle.UISupportFires.SetActiveButtons ( eSupportFire.Attacker, true, false );
        }
    }

    /// <summary>
    /// Counts the candy label toward UserProperty.Candy, reading the current value each frame so
    /// changes during the run are followed. The stop margin is 5% of the starting gap, at least 1:
    /// from 1,000 to 2,000 it is 50, and the label snaps to 2,000 once within 50. The factor grows
    /// each frame; at 60 fps the first step uses 0.0167 × 5.17 ≈ 0.086, moving 1,000 to about
    /// 1,086.
    /// </summary>
    IEnumerator CandyTextEvent ()
    {
        double limit = ( cachedCandy - UserProperty.Candy.Value ) * 0.05;
        limit = System.Math.Abs ( limit );
        limit = System.Math.Max ( 1, limit );
        float elaped = 5f;

        while ( System.Math.Abs ( cachedCandy - UserProperty.Candy.Value ) >= limit )
        {
            yield return null;
            elaped += Time.unscaledDeltaTime * 10f;
            cachedCandy = System.Convert.ToInt64 ( Mathf.Lerp ( cachedCandy, UserProperty.Candy.Value, Time.unscaledDeltaTime * elaped ) );
            bind.Candy.text = string.Format ( "{0:#,##0}", cachedCandy );
            while ( App.Instance.IsPaused ) yield return null;
        }
        cachedCandy = UserProperty.Candy.Value;
        bind.Candy.text = string.Format ( "{0:#,##0}", cachedCandy );

        inCandyEvent = false;
    }

    /// <summary>
    /// Same count-up for gold with a 1% margin (0 to 10,000 gives 100) and a faster-growing factor;
    /// the step is computed in double with the factor clamped to 0..1 by Clamp01, rather than
    /// Mathf.Lerp on floats.
    /// </summary>
    IEnumerator GoldTextEvent ()
    {
        double limit = ( cachedGold - UserProperty.Gold.Value ) * 0.01;
        limit = System.Math.Abs ( limit );
        limit = System.Math.Max ( 1, limit );
        float elaped = 5f;

        while ( System.Math.Abs ( cachedGold - UserProperty.Gold.Value ) >= limit )
        {
            yield return null;
            elaped += Time.unscaledDeltaTime * 20f;
            cachedGold = System.Convert.ToInt64 ( cachedGold + ( UserProperty.Gold.Value - cachedGold ) * (double)Mathf.Clamp01 ( Time.unscaledDeltaTime * elaped ) );
            bind.Gold.text = App.Lang.Gold ( cachedGold );
            while ( App.Instance.IsPaused ) yield return null;
        }
        cachedGold = UserProperty.Gold.Value;
        bind.Gold.text = App.Lang.Gold ( cachedGold );

        inGoldEvent = false;
    }

    /// <summary>
    /// Same as the candy count-up with a 5% margin, but the factor grows three times as fast per
    /// second.
    /// </summary>
    IEnumerator MeatTextEvent ()
    {
        double limit = ( cachedMeat - UserProperty.Meat.Value ) * 0.05;
        limit = System.Math.Abs ( limit );
        limit = System.Math.Max ( 1, limit );
        float elaped = 5f;

        while ( System.Math.Abs ( cachedMeat - UserProperty.Meat.Value ) >= limit )
        {
            yield return null;
            elaped += Time.unscaledDeltaTime * 30f;
            cachedMeat = System.Convert.ToInt64 ( Mathf.Lerp ( cachedMeat, UserProperty.Meat.Value, Time.unscaledDeltaTime * elaped ) );
            bind.Meat.text = string.Format ( "{0:#,##0}", cachedMeat );
            while ( App.Instance.IsPaused ) yield return null;
        }
        cachedMeat = UserProperty.Meat.Value;
        bind.Meat.text = string.Format ( "{0:#,##0}", cachedMeat );

        inMeatEvent = false;
    }

    /// <summary>
    /// Subscribes to the three resources' OnChange, then writes the current values so the labels
    /// are right before any change.
    /// </summary>
    void bindMainGUI ()
    {
        cachedCandy = UserProperty.Candy.Value;
        UserProperty.Candy.OnChange.Subscribe ( ( c ) =>
        {
            // The flag is set before the coroutine starts and cleared at its end; a change while
            // it runs only moves the target it already follows.
            if ( !inCandyEvent )
            {
                inCandyEvent = true;
                Observable.FromMicroCoroutine ( CandyTextEvent )
                    .Subscribe();
            }
            // A negative argument plays the spend sound.
            if ( c < 0 )
            {
                App.Sound.Fx.Play( eSFXType.UI, "Lobby_SpendCandy" );
            }
            GameHost.LobbyRuler.RequestReloadCandyUI();
        } );

        cachedGold = UserProperty.Gold.Value;
        UserProperty.Gold.OnChange.Subscribe ( ( g ) =>
        {
            if ( !inGoldEvent )
            {
                inGoldEvent = true;
                Observable.FromMicroCoroutine ( GoldTextEvent )
                    .Subscribe();
            }
            // For gold, the negated amount goes to GameHost.AddExp, e.g. -300 adds 300.
            if ( g < 0 )
            {
                App.Sound.Fx.Play( eSFXType.UI, "Lobby_SpendGold" );
                GameHost.AddExp ( -g );
            }
            GameHost.LobbyRuler.RequestReloadGoldUI();
        } );

        cachedMeat = UserProperty.Meat.Value;
        UserProperty.Meat.OnChange.Subscribe ( ( m ) =>
        {
            if ( !inMeatEvent )
            {
                inMeatEvent = true;
                Observable.FromMicroCoroutine ( MeatTextEvent )
                    .Subscribe();
            }
        } );

        bind.Candy.text = string.Format ( "{0:#,##0}", UserProperty.Candy.Value );
        bind.Gold.text = App.Lang.Gold( UserProperty.Gold.Value ) ;
        bind.Meat.text = string.Format ( "{0:#,##0}", UserProperty.Meat.Value );
        bind.Level.text = UserProperty.AccountLevel.Value.ToString ();

        // First().Repeat() resubscribes after every click, so each click plays the sound and opens
        // the option window.
        bind.Lobby.Option.OnClickAsObservable ()
            .First()
            .Repeat()
            .Subscribe ( _ =>
            {
                App.Sound.Fx.Play( eSFXType.UI, "Lobby_MenuClick" );
                bind.Lobby.OptionWindow.OpenWindow ();
            } );

        if ( Application.isEditor )
        {
            App.gameObject.AddComponent<DeveloperCheat>();
        }
    }

    /// <summary>
    /// Pays gold for time away, only once Tutorial is at least 2000. The first 10 minutes of
    /// LeaveTime earn nothing: 70 minutes away passes 60 to GameDB.GetOfflineGold, and 10 or fewer
    /// pays nothing; a non-positive result also returns without a popup.
    /// </summary>
    void GetOfflineGold()
    {
        if ( UserProperty.Tutorial < 2000 ) { return; }
        System.TimeSpan originTime = App.LeaveTime - System.TimeSpan.FromMinutes(10);
        if( originTime > System.TimeSpan.Zero )
        {
            double totalMinutes = originTime.TotalMinutes;
            long gained = GameHost.GameDB.GetOfflineGold( totalMinutes );
            
            if ( gained <= 0 )
            {
                return;
            }
                             
            // The gold goes through Gold.Value, which the bindMainGUI subscription watches, and is
            // saved before the popup opens.
            UserProperty.Gold.Value += gained;
            UserProperty.SaveAllData();
            var lang = App.Instance.Lang;
                                 
            UIWindowInfo leaveRewardWindow = new UIWindowInfo();
            leaveRewardWindow.Title = lang.Word( 88000010 );
            leaveRewardWindow.Content = lang.Word( 88000011 );
            leaveRewardWindow.ShowGold = true;
            leaveRewardWindow.ResourceAmount = gained;
            leaveRewardWindow.LBActive = false;
            leaveRewardWindow.MBActive = false;
            leaveRewardWindow.RBActive = true;
            leaveRewardWindow.RBttnText = lang.Word( 10 );
            leaveRewardWindow.RBttnAction = () => { };
            leaveRewardWindow.BackAction = () => { leaveRewardWindow.RBttnAction(); };
            leaveRewardWindow.WidthSize = 150;
            leaveRewardWindow.HeightSize = 100;
            App.Instance.UI.ShowPopupWindow ( leaveRewardWindow );
        }
    }
}
