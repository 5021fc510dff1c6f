/*
 * Refreshes the lobby beast book each time this object is enabled.
 */
using UnityEngine;

public class UIBookBeastForceReloader : MonoBehaviour
{ 
    private void OnEnable()
    {
        GameHost.LobbyRuler.BookBeast.ReloadInfo();
    }
}
