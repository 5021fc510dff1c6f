using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds references for the title scene; there is no behaviour in this class.
/// </summary>
public class Scene_Title : MonoBehaviour
{
    public Canvas UICanvas;
    public SetUIBoundsForNotch UIBounds;
    public Image BlackMask;

    public GameObject InitGO;

    public Animator IntroAni;

    public Animator LogoAni;

    public Button StartButton;
    public GameObject CopyRight;
    public CheckDependedGameService CheckDependedGameService;
}
