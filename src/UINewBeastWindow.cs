/*
 * Popup announcing a newly obtained beast with its icon, grade color, name and candy amount.
 * Initialize runs lazily from ShowWindow: it clones the FX under FXParent, wires the buttons and
 * caches the icon database. ShowWindow disables beast touch, pushes a back-key handler, plays a
 * sound and subscribes to the fade-in 0.7 seconds late, enabling the buttons after that. Closing
 * re-enables touch and calls the lobby ruler's ShowNewBeastWindow before broadcasting
 * OnCloseWindow.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class UINewBeastWindow : MonoBehaviour
{
    public Image Grade;
    public Image Icon;
    public UIStringController BeastName;
    public Text Candy;
    public Button Background;
    public Button Okay;

    public Transform FXParent;
    public ParticleSystem UIFX;

    //////////////////////////

    private BeastElements iconDB;

    private bool isInitialized;

    #region Broadcaster

    /// <summary>
    /// Static and shared by all instances, like the level-up window's broadcaster.
    /// </summary>
    private static Broadcaster.MIC onCloseWindowMIC = new Broadcaster.MIC();
    public static Broadcaster OnCloseWindow { get { return onCloseWindowMIC.Broadcaster; } }

    #endregion

    public bool IsWindowOpen { get; set; }

    ////////////////////////////////////////////////////////////////////////////////

    private void Initialize()
    {
        IsWindowOpen = false;

        var work = UIFX;
        var objFX = Instantiate(work.gameObject);
        objFX.transform.SetParent(FXParent);
        objFX.transform.localPosition = Vector3.zero;
        objFX.transform.localScale = Vector3.one;
        UIFX = objFX.GetComponent<ParticleSystem>();

        Background.onClick.AddListener(() => { closeWindow(); App.Instance.BackKeyExecute.Pop(); });
        Okay.onClick.AddListener(() => { closeWindow(); App.Instance.BackKeyExecute.Pop(); });

        Background.enabled = false;
        Okay.enabled = false;

        // Cached here; ShowWindow reads it only after its own initialization check.
        iconDB = App.Instance.BeastElements;

        isInitialized = true;
    }

    public void ShowWindow( int id, int candy, Action afterFadeIn )
    {
        if( !isInitialized ) { Initialize(); }

        GameHost.LobbyRuler.RequestBeastTouchDisable();

        // Needs iconDB, which the lazy Initialize above has already set.
        Icon.sprite = iconDB.GetLobbyBeastIconSprite(id);

        Grade.color =  GameHost.GameDB.GetBeastGradeColor(id);

        BeastName.ChangeStringID(id);
        Candy.text = candy.ToString();

        IsWindowOpen = true;

        App.Instance.BackKeyExecute.Push(() => { closeWindow(); });

        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_NewBeast");

        // Subscribing happens 0.7 seconds later, so afterFadeIn and the button enabling wait at
        // least that long.
        App.Instance.UI.FadeInWindow(gameObject, 16f, true).DelaySubscription(TimeSpan.FromSeconds(0.7f)).Subscribe(_ =>
        {
            afterFadeIn();

            Background.enabled = true;
            Okay.enabled = true;
        });
    }

    private void closeWindow()
    {
        IsWindowOpen = false;

        gameObject.SetActive(false);

        Background.enabled = false;
        Okay.enabled = false;

        GameHost.LobbyRuler.RequestBeastTouchEnable();

        // Called before the broadcast, so OnCloseWindow subscribers run after the lobby ruler's
        // next-window request.
        GameHost.LobbyRuler.ShowNewBeastWindow();

        onCloseWindowMIC.Say();
    }
}
