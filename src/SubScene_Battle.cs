/*
 * Battle sub-scene: holds the transforms that battle objects, pools and effects are parented
 * under, plus the battle UI. Initialize attaches the curtain effect to the battle camera, applies
 * the UI ratio and turns off all three support-fire buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubScene_Battle : SubScene
{
    public Text Stage;
    public Text StgaeNumberText;

    public RectTransform BattleAreaRect;

    public Transform MapParent;
    public Transform GroundParent;

    public Transform EscapeSpot;
    public StageChanger StageChanger;
    public TroopCoroutineProxy TroopCorProxy;

    public Transform BattleResourcesTrans;

    public Transform BeastsParent;
    public Transform BeastsProjectilePool;

    public Transform WrecksParent;
    public Transform WrecksProjectilePool;

    public Transform TroopsParent;

    public Transform ProbsParent;

    public Transform ItemBoxParent;

    public Transform SupportFireBattlerTrans;
    public Transform SupportFireFXPoolParent;

    public Transform SkillProjectileTrans;
    public Transform FXPoolParent;

    public Transform LaneStart;
    public Transform LaneEnd;

    // 👺 화면 연출: 스크린 커튼(페이드인, 페이드아웃)
    public CurtainFX CurtainFx;
    public TimeColorChanger TimeColorChanger;

    // 👺 UI: 지원사격 아이템 버튼 UI
    public UISupportFires UISupportFires;

    // 👺 UI: 버프 아이콘 리스트
    public UIBuffIconsHandler BuffIconHandler;
    public UISpeedUpBuffIconHandler SpeedUpIconHandler;

    #region ResizeAreaCode
    /// <summary>
    /// Called from Scene_World.Initialize after the battle canvas has been given its camera and
    /// safe area.
    /// </summary>
    public void Initialize(float screenRate)
    {
        #region Place2DArea
        // Parenting to the battle camera makes the curtain follow the camera, and the local offset
        // of 10 units along forward places it in front of the camera.
        CurtainFx.transform.SetParent(App.Instance.BattleCamera.transform);
        CurtainFx.transform.localPosition = Vector3.forward * 10;

        CurtainFx.gameObject.SetActive(false);   // idle중 블러효과 얻기 위해
        #endregion

        // This sets every active scaler in the scene, including the lobby's, not just the battle
        // canvas.
        SetUIRatio();

        // Each support-fire button starts hidden and must be enabled explicitly elsewhere.
        UISupportFires.SetActiveButtons(eSupportFire.DropFire, false);
        UISupportFires.SetActiveButtons(eSupportFire.Healer, false);
        UISupportFires.SetActiveButtons(eSupportFire.Attacker, false);
    }
    #endregion
}
