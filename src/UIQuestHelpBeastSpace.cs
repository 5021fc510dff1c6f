/*
 * Makes the button on this object open the lobby help window with a fixed subject and content
 * string, passing an empty after-fade callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIQuestHelpBeastSpace : MonoBehaviour
{
    private Button SelfButton;

    private void Start()
    {
        // Requires a Button on the same object; the listener is added once, in Start.
        SelfButton = GetComponent<Button>();

        SelfButton.onClick.AddListener(() =>
        {
            const int SubjectID = 50300010;
            const int ContentID = 50609112;

            var window = GameHost.Bind.Lobby.HelpWindow;
            window.ShowWindow(SubjectID, ContentID, () => { });
        });
    }
}
