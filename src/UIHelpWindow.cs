/*
 * Modal help popup showing a subject string and a content string. ShowWindow wires the buttons on
 * first use, disables beast touch, pushes a back-key handler and fades in, enabling the buttons
 * only after the fade. Closing with a button also pops the pushed handler, while the handler
 * itself only closes the window.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class UIHelpWindow : MonoBehaviour
{
    public UIStringController Subject;
    public UIStringController Content;
    public Button Background;
    public Button Okay;

    private bool isInitialized;

    ////////////////////////////////////////////////////////////////////////////////

    public void Initialize()
    {
        Background.onClick.AddListener(() =>
        {
            closeWindow();
            App.Instance.BackKeyExecute.Pop();
        });
        Okay.onClick.AddListener(() =>
        {
            closeWindow();
            App.Instance.BackKeyExecute.Pop();
        });

        // The buttons stay disabled until the fade-in completes, so a tap cannot close the window
        // midway.
        Background.enabled = false;
        Okay.enabled = false;

        isInitialized = true;
    }

    public void ShowWindow( int subjectID, int contentID, Action afterFadeIn )
    {
        // Initialization runs lazily here, so listeners are added only once.
        if (!isInitialized) { Initialize(); }

        GameHost.LobbyRuler.RequestBeastTouchDisable();

        Subject.ChangeStringID(subjectID);
        Content.ChangeStringID(contentID);

        App.Instance.BackKeyExecute.Push(() =>
        {
            closeWindow();
        });

        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowOpen");

        App.Instance.UI.FadeInWindow(gameObject, 16f, true).Subscribe(_ =>
        {
            // afterFadeIn is invoked directly, so callers must pass a delegate;
            // UIQuestHelpBeastSpace passes an empty one.
            afterFadeIn();

            Background.enabled = true;
            Okay.enabled = true;
        });
    }

    private void closeWindow()
    {
        gameObject.SetActive(false);

        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_MenuClick");
        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowClose");

        Background.enabled = false;
        Okay.enabled = false;

        // Pairs with the RequestBeastTouchDisable call in ShowWindow.
        GameHost.LobbyRuler.RequestBeastTouchEnable();
    }
}
