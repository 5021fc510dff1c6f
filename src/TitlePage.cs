/*
 * Shows the title screen and leads to the world page. Once Scene_Title loads, bindMainGUI hides
 * the start button behind a dark mask, arms it, and starts gameInfoInit, which initializes
 * GameService and calls LetsGameBegin, directly in the tutorial or after the dependent-service
 * check reports done. LetsGameBegin plays a timed intro that reveals the screen; the first
 * start-button click unloads the title scene and creates a WorldPage.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;
using Allanex.Service;
using System.Collections;

public class TitlePage : App.Page
{
    SceneAsset < Scene_Title > mainAsset = new SceneAsset < Scene_Title > ( "Scene_Title" );
    protected Scene_Title bind;
    
    public TitlePage ( App app ) : base ( app )
    {
        mainAsset.GetLoadObservable()
                         .DoOnCompleted( bindMainGUI )
                         .Subscribe();
    }

    void bindMainGUI ()
    {
        bind = mainAsset.Bind;

        bind.UICanvas.worldCamera = App.LobbyCamera;
        App.UI.SetUIRatio();
        bind.UIBounds.SetUISafeArea();
        bind.StartButton.gameObject.SetActive ( false );
        bind.CopyRight.SetActive ( false );
        bind.InitGO.SetActive ( true );
        bind.BlackMask.color = new Color ( 0.05f, 0.05f, 0.05f, 1f );
        bind.BlackMask.gameObject.SetActive ( true );
        App.UI.ClearBlackOutScreen();

        // First() lets only one click through, so repeated taps cannot unload the scene or create
        // a WorldPage twice.
        IDisposable startButtonDispose = bind.StartButton.OnClickAsObservable()
                                  .First()
                                  .Subscribe ( _ =>
                                  {
                                      // Effects are unmuted just for this Play call and muted
                                      // again; WorldPage's constructor also mutes them, and they
                                      // stay silent until its loading finishes.
                                      App.Instance.Sound.Fx.Mute = false;
                                      App.Sound.Fx.Play( eSFXType.UI, "Title_Start" );
                                      App.Instance.Sound.Fx.Mute = true;
                                      App.Sound.Bgm.Pause();
                                      // The WorldPage is created only after Scene_Title is
                                      // unloaded; its constructor starts its own loading, so the
                                      // new instance is not kept here.
                                      mainAsset.GetUnloadObservable()
                                               .DoOnCompleted( () => new WorldPage( App ) )
                                               .Subscribe();
                                  } );
        OnDisposed.SubscribeOnce( startButtonDispose.Dispose );

        IDisposable dispose_Init = Observable.FromCoroutine( gameInfoInit )
                                             .Subscribe();
        OnDisposed.SubscribeOnce( dispose_Init.Dispose );
    }

    IEnumerator gameInfoInit ()
    {
        yield return null;
        GameService gameService = App.Instance.GameService;
        gameService.Initialize();

        if ( UserProperty.IsOnTutorial )
        {
            LetsGameBegin();
        }
        else
        {
            CheckDependedGameService dependedCheck = bind.CheckDependedGameService;
            // Subscribing before CheckGameService means a check that finishes during the call
            // still reaches LetsGameBegin.
            dependedCheck.OnFinishGameServiceCheckBroadcater.SubscribeOnce ( LetsGameBegin );
            dependedCheck.CheckGameService();
        }
    }

    protected virtual void LetsGameBegin ()
    {
        App.CurrentScene = eScene.Title;
        App.RequestWaitBackkey = 0;
        App.LoadingCurtain.Process = 1f;

        IDisposable dispose_Intro = Observable.FromCoroutine( StartIntroAnimation )
                                              .Subscribe();
        OnDisposed.SubscribeOnce( dispose_Intro.Dispose );
    }

    private IEnumerator StartIntroAnimation ()
    {
        bind.InitGO.SetActive ( false );

        yield return new WaitForSecondsRealtime ( 0.2f );
        bind.BlackMask.gameObject.SetActive ( false );

        bind.IntroAni.SetBool ( "StartIntro", true );
        App.Sound.Bgm.Change ( "Title", 0f );

        yield return new WaitForSecondsRealtime ( 0.25f );
        if ( UserProperty.Tutorial >= 2000 )
        {
            bind.StartButton.gameObject.SetActive ( true );
        }

        yield return new WaitForSecondsRealtime ( 2.4f );
        bind.CopyRight.SetActive ( true );

        yield return new WaitForSecondsRealtime ( 1.5f );
        bind.StartButton.gameObject.SetActive ( true );
    }

    public override void OnApplicationWakeUp () { }

    public override void OnApplicationFocusOut () { }
}
