using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in engine and the game keep their state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game on the stand-in engine as the Unity player does (example/Program.cs), each time on
/// a fresh engine and, unless told otherwise, a fresh save folder.
/// </summary>
public static class TestGame
{
    public const int FrameLimit = 3000;

    public static string SaveFolder { get; private set; }

    /// <summary>
    /// Clears the engine; a new save folder unless the old one is kept (a restart of the game).
    /// </summary>
    public static void Reset(bool keepSave = false)
    {
        if (!keepSave || SaveFolder == null)
        {
            SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        }
        Environment.SetEnvironmentVariable("STANDIN_DATA_PATH", SaveFolder);
        StandIn.Reset();
        StandIn.LogToConsole = false;
        StandIn.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
    }

    /// <summary>
    /// Loads the App scene and runs frames until the title page shows its Start button.
    /// </summary>
    public static Scene_Title BootToTitle(bool keepSave = false)
    {
        Reset(keepSave);
        SceneManager.LoadScene("App");
        Scene_Title title = null;
        bool reached = StandIn.RunUntil(() =>
        {
            title = UnityEngine.Object.FindObjectOfType<Scene_Title>();
            return title != null && title.StartButton.gameObject.activeInHierarchy;
        }, FrameLimit);
        Assert.True(reached, "the title page's Start button never showed: " + string.Join("\n", StandIn.Errors));
        return title;
    }
}
