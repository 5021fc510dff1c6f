/*
 * On start, wires the attached button so each click opens the lobby help window with a fixed title
 * string ID and content string ID.
 */
using UnityEngine;
using UnityEngine.UI;

// 장비 슬롯 안내 버튼 표시를 담당하는 클래스
public class UIEquipHelpButton : MonoBehaviour {

    Button SelfButton = null;
    void Start()
    {
        SelfButton = GetComponent<Button>();

        SelfButton.onClick.AddListener(delegate() {
            int titleID = 190_11_00;
            int contID = 190_11_02;
            UIHelpWindow window = GameHost.Bind.Lobby.HelpWindow;
            window.ShowWindow(titleID, contID, delegate () { });
        });
    }
}
