using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in engine and the game keep their state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game on the stand-in engine as the Unity player does (example/Program.cs), each time on
/// a fresh engine and, unless told otherwise, a fresh save folder, with what the App scene holds; and
/// presses the game's buttons as a player does.
/// </summary>
public static class TestGame
{
    public const int FrameLimit = 3000;

    public static string SaveFolder { get; private set; }

    /// <summary>
    /// Clears the engine; a new save folder unless the old one is kept (a restart of the game). The
    /// App scene, once loaded, is dressed as the real one.
    /// </summary>
    public static void Reset(bool keepSave = false)
    {
        SaveFolder = keepSave ? Environment.GetEnvironmentVariable("STANDIN_DATA_PATH") : null;
        if (SaveFolder == null)
        {
            SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        }
        Environment.SetEnvironmentVariable("STANDIN_DATA_PATH", SaveFolder);
        StandIn.Reset();
        StandIn.LogToConsole = false;
        StandIn.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        StandIn.SceneBuilt += DressApp;
    }

    /// <summary>
    /// Loads the App scene and runs frames until the title page shows its Start button.
    /// </summary>
    public static Scene_Title BootToTitle(bool keepSave = false)
    {
        Reset(keepSave);
        SceneManager.LoadScene("App");
        Scene_Title title = RunToTitle();
        Assert.True(title != null, "the title page's Start button never showed: " + string.Join("\n", StandIn.Errors));
        return title;
    }

    /// <summary>
    /// Runs frames until the title page shows its Start button; the title page, or null if it never
    /// did.
    /// </summary>
    public static Scene_Title RunToTitle()
    {
        Scene_Title title = null;
        bool reached = StandIn.RunUntil(() =>
        {
            title = UnityEngine.Object.FindObjectOfType<Scene_Title>();
            return title != null && title.StartButton.gameObject.activeInHierarchy;
        }, FrameLimit);
        return reached ? title : null;
    }

    /// <summary>
    /// Presses a button the player can press (shown and enabled), then lets a frame pass.
    /// </summary>
    public static void Press(Button button)
    {
        Assert.True(button.gameObject.activeInHierarchy && button.enabled, button.name + " cannot be pressed");
        button.onClick.Invoke();
        StandIn.Frame();
    }

    /// <summary>
    /// A tap on a button as the event system sends it; a button that is hidden or switched off
    /// ignores it.
    /// </summary>
    public static void Click(Button button)
    {
        button.OnPointerClick(new PointerEventData(EventSystem.current));
    }

    /// <summary>
    /// What the App scene holds: its splash line, which the splash copies for every message, is a UI
    /// object laid out by a RectTransform.
    /// </summary>
    private static void DressApp(GameObject root)
    {
        App app = root.GetComponent<App>();
        if (app != null)
        {
            app.UI.Splash.RefSplashObj.gameObject.AddComponent<RectTransform>();
        }
    }
}

/// <summary>
/// The game keeps its state in statics that only a program start sets, as the Unity player starts
/// it once. Each test runs its body in a load context of its own, on a new copy of the game, the
/// stand-ins and the tests, so every static starts as at program start: a test begins with
/// `if (Fresh.Run()) return;`; a restart of the program within a test is Fresh.Restart.
/// </summary>
public static class Fresh
{
    static readonly string[] ownAssemblies = { "Game", "Stubs", "Game.Tests", "LitJson", "System.Reactive" };

    /// <summary>
    /// Outside a fresh context: runs the calling test again inside one and returns true. Inside:
    /// returns false, so the body runs.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool Run([CallerMemberName] string test = null)
    {
        if (AssemblyLoadContext.GetLoadContext(typeof(Fresh).Assembly) != AssemblyLoadContext.Default)
        {
            return false;
        }
        runInNewContext(new StackFrame(1).GetMethod().DeclaringType, test);
        return true;
    }

    /// <summary>
    /// A restart of the program: runs the calling class's method of that name on another new copy of
    /// the game. The save folder stays (see TestGame.Reset).
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Restart(string method)
    {
        runInNewContext(new StackFrame(1).GetMethod().DeclaringType, method);
    }

    static void runInNewContext(Type caller, string method)
    {
        var context = new Context();
        try
        {
            Type type = context.LoadFromAssemblyPath(caller.Assembly.Location).GetType(caller.FullName);
            type.GetMethod(method).Invoke(Activator.CreateInstance(type), null);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            context.Unload();
        }
    }

    class Context : AssemblyLoadContext
    {
        public Context() : base(isCollectible: true)
        {
        }

        protected override Assembly Load(AssemblyName name)
        {
            if (Array.IndexOf(ownAssemblies, name.Name) < 0)
            {
                return null;
            }
            return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
        }
    }
}
