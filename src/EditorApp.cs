/*
 * Editor-side handle passed to App.EditorMain; its presence makes App run editorMain instead of
 * main. Start raises OnReady, and StartTool raises OnReadyTool with the given scene.
 */
using System;
using UnityEngine;
using Allanex.Service;
using Allanex;
using Allanex.DB;
using Allanex.UI;
using Allanex.UI.Game;
using UnityEngine.SceneManagement;

public class EditorApp
{
    public Broadcaster OnReady { get; private set; }
    public Broadcaster<Scene> OnReadyTool { get; private set; }
    public enum Types
    {
        Default
    }
    public Types Type;
    private Broadcaster.MIC onReadyMIC = new Broadcaster.MIC();
    private Broadcaster<Scene>.MIC onReadyToolMIC = new Broadcaster<Scene>.MIC();
    public EditorApp()
    {
        this.OnReady = onReadyMIC.Broadcaster;
        this.OnReadyTool = onReadyToolMIC.Broadcaster;
    }
    /// <summary>
    /// Returns a new instance on every access.
    /// </summary>
    public static EditorApp Default
    {
        get { return new EditorApp(); }
    }
    public void Start()
    {
        onReadyMIC.Say();
    }
    public void StartTool(Scene scene)
    {
        onReadyToolMIC.Say(scene);
    }
}
