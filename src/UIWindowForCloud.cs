/*
 * Holds the info text, gold and candy fields and a select button for the server side and for the
 * local side.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWindowForCloud : MonoBehaviour
{
    public Text ServerInfo;
    public Text ServerGold;
    public Text ServerCandy;
    public Button SelectServer;

    public Text LocalInfo;
    public Text LocalGold;
    public Text LocalCandy;
    public Button SelectLocal;
}
