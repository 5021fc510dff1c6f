/*
 * Lobby tab bar. Selecting a tab colors its button, shows that tab's ActiveObjs and hides its
 * DeactiveObjs, while every other tab gets the reverse. It also sets the lobby camera's clip
 * planes and plays a sound. The first tab is selected in Start.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class UITabMenu : MonoBehaviour
{
    [Serializable]
    public class CameraPlane
    {
        /// <summary>
        /// When false, the tab uses fixed planes of 0.3 and 50 instead of NearPlane and FarPlane.
        /// </summary>
        public bool CutPlane = true;
        public float NearPlane = 15;
        public float FarPlane = 50;
    }

    [Serializable]
    public class TabGroup
    {
        public Button Button;
        public GameObject[] ActiveObjs;
        public GameObject[] DeactiveObjs;
        public CameraPlane CameraInfo;
        public string OnActiveSoundName;
    }

    public TabGroup[] TabElements;
    public Color SelectedColor = Color.white;
    public Color NoSelectedColor = new Color(0, 0, 0, 0);

    Button currentButton;

    void Start()
    {
        // Selecting the first tab here also plays its open sound; an empty TabElements throws.
        OnActiveTab(TabElements[0].Button);
    }

    /// <summary>
    /// Index-based methods throw when the index is outside TabElements.
    /// </summary>
    public bool IsSelectedTabIndex(int index)
    {
        return currentButton == TabElements[index].Button;
    }

    public void RequestActiveTab(int index)
    {
        OnActiveTab(TabElements[index].Button);
    }

    public Button GetButtonIndex(int index)
    {
        return TabElements[index].Button;
    }

    /// <summary>
    /// If bttn matches no tab, every tab is set to unselected, no sound plays, and currentButton
    /// still becomes bttn.
    /// </summary>
    public void OnActiveTab(Button bttn)
    {
        for (int i = 0; i < TabElements.Length; ++i)
        {
            if (TabElements[i].Button == bttn)
            {
                TabElements[i].Button.image.color = SelectedColor;

                foreach (var act in TabElements[i].ActiveObjs)
                    act.SetActive(true);

                foreach (var act in TabElements[i].DeactiveObjs)
                    act.SetActive(false);

                // Clip planes change only for the matching tab, so earlier values persist for
                // other tabs.
                if (TabElements[i].CameraInfo.CutPlane)
                {
                    App.Instance.LobbyCamera.nearClipPlane = TabElements[i].CameraInfo.NearPlane;
                    App.Instance.LobbyCamera.farClipPlane = TabElements[i].CameraInfo.FarPlane;
                }
                else
                {
                    // Default Setting && Second Arrangment
                    App.Instance.LobbyCamera.nearClipPlane = 0.3f;
                    App.Instance.LobbyCamera.farClipPlane = 50.0f;
                }

                // An empty sound name falls back to "Lobby_WindowOpen".
                if (!string.IsNullOrEmpty(TabElements[i].OnActiveSoundName))
                    App.Instance.Sound.Fx.Play(eSFXType.UI, TabElements[i].OnActiveSoundName);
                else
                    App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowOpen");
            }
            else
            {
                TabElements[i].Button.image.color = NoSelectedColor;

                foreach (var act in TabElements[i].ActiveObjs)
                    act.SetActive(false);

                foreach (var act in TabElements[i].DeactiveObjs)
                    act.SetActive(true);
            }
        }

        currentButton = bttn;
    }
}
