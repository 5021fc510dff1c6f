using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the Unity player's part on the stand-in engine: loads the App scene, runs frames until the
/// title page shows its Start button, then prints where the start got to.
/// </summary>
public static class Program
{
    const int FrameLimit = 3000;

    public static int Main()
    {
        StandIn.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        Console.WriteLine("save folder: " + Application.persistentDataPath);

        SceneManager.LoadScene("App");
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("App"));

        bool reached = StandIn.RunUntil(() =>
        {
            var title = UnityEngine.Object.FindObjectOfType<Scene_Title>();
            return title != null && title.StartButton != null && title.StartButton.gameObject.activeInHierarchy;
        }, FrameLimit);

        Console.WriteLine("scene: " + App.Instance.CurrentScene + (reached ? " (Start button shown)" : " (frame limit passed)"));
        Console.WriteLine("language: " + App.Instance.Lang.Current);
        Console.WriteLine("gold: " + UserProperty.Gold.Value);
        Console.WriteLine("meat: " + UserProperty.Meat.Value);
        Console.WriteLine("tutorial: " + UserProperty.Tutorial);
        return reached ? 0 : 1;
    }
}
