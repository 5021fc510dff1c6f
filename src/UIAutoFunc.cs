using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the lobby auto panels (auto-merge, auto-create). A subclass supplies the timer loop in
/// AutoAction and wires ActiveButton to its own stored flag; this base starts the loop, shows the
/// on/off look of ActiveButton and shows short state messages in StateString.
/// </summary>
public abstract class UIAutoFunc : MonoBehaviour
{
    /// <summary>
    /// Real seconds a state message stays on screen.
    /// </summary>
    const float STATE_TEXT_SHOW_TIME = 2f;

    public Button               ActiveButton;
    public Slider               Process;
    public UIStringController   StateString;

    [Space(10)]
    public Color                EnableColor = Color.white;
    public Color                DisableColor = Color.gray;

    private bool                isAutoStarted;
    private bool                isAutoRunning;
    // Raised by each message, so only the newest message's timer hides the text.
    private int                 stateTextID;

    #region Unity

    /// <summary>
    /// Hiding the panel stops its coroutines, so a started timer runs again when it shows.
    /// </summary>
    protected void OnEnable()
    {
        if (isAutoStarted)
        {
            runAutoAction();
        }
    }

    protected void OnDisable()
    {
        isAutoRunning = false;
    }

    #endregion Unity

    #region public :

    /// <summary>
    /// Subclasses call base first, then decide whether to start and add their toggle listener.
    /// </summary>
    public virtual void Initialze()
    {
        ActiveButton.onClick.RemoveAllListeners();
        Process.value = 0f;
        StateString.gameObject.SetActive(false);
    }

    /// <summary>
    /// The timer loop; it runs for as long as the panel is shown.
    /// </summary>
    public abstract IEnumerator AutoAction();

    /// <summary>
    /// Shows the panel and starts the timer. A second call does not start a second timer.
    /// </summary>
    public void StartAuto()
    {
        isAutoStarted = true;
        gameObject.SetActive(true);
        runAutoAction();
    }

    public void EnableAuto()
    {
        ActiveButton.image.color = EnableColor;
    }

    public void DisableAuto()
    {
        ActiveButton.image.color = DisableColor;
    }

    /// <summary>
    /// Shows StateString with whatever text it was last given, for STATE_TEXT_SHOW_TIME.
    /// </summary>
    public void ShowStateText()
    {
        stateTextID++;
        StateString.gameObject.SetActive(true);
        StartCoroutine(hideStateText(stateTextID));
    }

    #endregion public :

    #region private :

    private void runAutoAction()
    {
        if (isAutoRunning || !gameObject.activeInHierarchy)
        {
            return;
        }
        isAutoRunning = true;
        StartCoroutine(AutoAction());
    }

    private IEnumerator hideStateText(int textID)
    {
        yield return new WaitForSecondsRealtime(STATE_TEXT_SHOW_TIME);

        if (textID == stateTextID)
        {
            StateString.gameObject.SetActive(false);
        }
    }

    #endregion private :
}
