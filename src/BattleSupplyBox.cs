/*
 * Runs a tappable supply box that drifts across the battle view and, when tapped, hands off to one
 * ISupplyBoxItem executor that grants a reward. prepareAppear arms the box with a primary executor
 * and an optional fallback executor. It also picks a random wreck-based trigger X and a random
 * escape side. Update then waits for the battle camera to pass that X, shows the box, and each
 * frame moves it and tests the first touch. The box patrols around the camera for a fixed time,
 * then flies off one side and stops in ArrivedFinishPos unless tapped first; each executor class
 * caches its inputs in Initialize and, in ExecuteItem, plays the opening effect and sound before
 * granting one kind of reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleSupplyBox : MonoBehaviour
{
    private enum eSupplyBoxMoveDir
    {
        Left,
        Right,
    }

    /// <summary>
    /// Seconds of unscaled time the box patrols around the camera before it escapes.
    /// </summary>
    private const float STAY_DURATION = 15f;
    /// <summary>
    /// Half-width of the patrol: the box turns back once it is more than this many units right or
    /// left of the camera's x.
    /// </summary>
    private const float STAY_OFFSETX = 12f;
    /// <summary>
    /// Used both as the box's uniform scale and, through boundRange, as the touch radius in world
    /// units.
    /// </summary>
    private const float DEFAULT_SCALE = 3f;
    /// <summary>
    /// Patrol speed in units per second; the escape speed in move is a separate 31.5.
    /// </summary>
    private const float DEFAULT_MOVE_SPEED = 10.5f;

    public GameObject supplyBoxObj;

    public eSupplyBoxState SupplyBoxState { get; set; }

    private ISupplyBoxItem supplyBoxItemExecutor;
    private ISupplyBoxItem subSupplyBoxItemExecutor;
    private Camera battleCamera;

    private Animator animator;

    /// <summary>
    /// Touch radius around the box centre, compared against a world-space distance in isInBoundSize
    /// and drawn as the blue gizmo.
    /// </summary>
    private float boundRange = DEFAULT_SCALE;

    /// <summary>
    /// Right edge of the current stage map; escaping right ends 20 units beyond it.
    /// </summary>
    private float curStageMaxPosX;
    /// <summary>
    /// Camera x that the box waits for before appearing; set 30 units left of a randomly chosen
    /// wreck.
    /// </summary>
    private float supplyBoxActivePosX;

    /// <summary>
    /// Patrol timer, reset in prepareAppear and only advanced while the game is not paused.
    /// </summary>
    private float stayElapsedTime;
    /// <summary>
    /// Current patrol direction, flipped whenever the box overshoots the camera by STAY_OFFSETX.
    /// </summary>
    private eSupplyBoxMoveDir moveDir;
    /// <summary>
    /// Side the box leaves by once the patrol time runs out, picked once per appearance.
    /// </summary>
    private eSupplyBoxMoveDir escapeDir;

    private void Awake()
    {
        // Keeps an Animator assigned in the Inspector and only searches the children when none is
        // set.
        if(animator == null)
        {
            animator = gameObject.GetComponentInChildren<Animator>();
        }

        battleCamera = App.Instance.BattleCamera;
    }

    /// <summary>
    /// Resets to the hidden NotAppear state; Update does nothing in that state until prepareAppear
    /// is called.
    /// </summary>
    public void Initialize()
    {
        transform.localScale = DEFAULT_SCALE * Vector3.one;
        supplyBoxObj.SetActive(false);
        SupplyBoxState = eSupplyBoxState.NotAppear;
        setDefaultPosition();
    }
    
    /// <summary>
    /// Must run before each appearance: it stores the executors, resets the timer and directions,
    /// and reads stage width and wreck data from GameHost, so those must already be set up for the
    /// current stage.
    /// </summary>
    public void prepareAppear(ISupplyBoxItem boxItemExecutor, ISupplyBoxItem subBoxItemExecutor = null)
    {
        supplyBoxItemExecutor = boxItemExecutor;
        subSupplyBoxItemExecutor = subBoxItemExecutor;
        SupplyBoxState = eSupplyBoxState.NotActive;
        setDefaultPosition();

        stayElapsedTime = 0f;
        moveDir = eSupplyBoxMoveDir.Right;
        // Roughly even chance of each escape side.
        escapeDir = UnityEngine.Random.value > 0.5f ? eSupplyBoxMoveDir.Right : eSupplyBoxMoveDir.Left;
        curStageMaxPosX = GameHost.RequestCurStageMaxMapWidth();

        supplyBoxObj.SetActive(false);
        // Runs after setDefaultPosition so the box stays parked and hidden until the camera
        // reaches the chosen trigger X.
        setCurStageAppearPosition();
    }

    private void Update()
    {
        if(SupplyBoxState == eSupplyBoxState.NotActive)
        {
            // Example: a wreck at x = 100 gives a trigger of 70; once the camera passes 70 the box
            // is placed at camera x − 30, just behind the view.
            if(battleCamera.transform.position.x > supplyBoxActivePosX)
            {
                SupplyBoxState = eSupplyBoxState.Active;
                float startOffset = 30f;
                float startPosX = battleCamera.transform.position.x - startOffset;
                var tempPos = transform.position;
                tempPos.x = startPosX;
                transform.position = tempPos;
                // No return here, so the Active branch below also runs this frame and the box
                // starts moving at once.
                supplyBoxObj.SetActive(true);
            }
            else return;
        }

        if(SupplyBoxState == eSupplyBoxState.Active)
        {
            // Moves before the touch test, so the hit check uses this frame's position.
            move();

            if(Input.touchCount > 0)
            {
                // Only the first touch counts, and only in the frame it begins, so holding or
                // dragging a finger never opens the box.
                if(Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    if(isInBoundSize(Input.GetTouch(0).position) == true)
                    {
                        performItemBox();
                    }
                }
            }
        }

        else if(SupplyBoxState == eSupplyBoxState.Touched ||
                SupplyBoxState == eSupplyBoxState.ArrivedFinishPos ||
                SupplyBoxState == eSupplyBoxState.NotAppear)
        {
            // just Nothing
        }
    }


    /// <summary>
    /// Opens the box once: the state becomes Touched before the executor runs, so Update ignores
    /// further touches. When the primary executor is the ad variant and the phone reports no
    /// network, the fallback given to prepareAppear runs instead and is cleared.
    /// </summary>
    private void performItemBox()
    {
        bool isAdBoxItem = supplyBoxItemExecutor is SupplyBoxItem_Ads;
        if (isAdBoxItem == true && PhoneInfo.IsEnableNetwork == false)
        {
            supplyBoxItemExecutor = subSupplyBoxItemExecutor;
            subSupplyBoxItemExecutor = null;
        }
        supplyBoxObj.SetActive(false);
        SupplyBoxState = eSupplyBoxState.Touched;
        supplyBoxItemExecutor.ExecuteItem();
    }

    private void move()
    {
        
        // While paused the box neither moves nor advances its timer, so pauses do not eat into the
        // patrol time.
        if (App.Instance.IsPaused == true)
        {
            return;
        }
        
        // Unscaled time keeps the box moving at the same pace when Time.timeScale changes.
        stayElapsedTime += Time.unscaledDeltaTime;

        if (stayElapsedTime < STAY_DURATION)
        {
            Vector3 battleCamPos = App.Instance.BattleCamera.transform.position;
            Vector3 currPos = transform.position;

            // Patrol ping-pongs around the moving camera. Starting 30 units left of a still camera
            // and heading right, the box travels 42 units, about 4 seconds at 10.5 units/s, before
            // passing camera x + 12 and turning left.
            if (moveDir == eSupplyBoxMoveDir.Right)
            {
                if (battleCamPos.x + STAY_OFFSETX < currPos.x)
                {
                    moveDir = eSupplyBoxMoveDir.Left;
                }
            }
            else if (moveDir == eSupplyBoxMoveDir.Left)
            {
                if (battleCamPos.x - STAY_OFFSETX > currPos.x)
                {
                    moveDir = eSupplyBoxMoveDir.Right;
                }
            }

            float moveAccel = (moveDir == eSupplyBoxMoveDir.Right ? 1f : -1f);

            Vector3 newPos = transform.position;
            newPos.x += Time.unscaledDeltaTime * DEFAULT_MOVE_SPEED * moveAccel;
            transform.position = newPos;
        }
        else 
        {
            // Escape ends past the map's right edge plus 20, or past x = −30 on the left; after
            // that Update does nothing more with the box.
            if (escapeDir == eSupplyBoxMoveDir.Right)
            {
                if (curStageMaxPosX + 20f < transform.position.x)
                {
                    SupplyBoxState = eSupplyBoxState.ArrivedFinishPos;
                    return;
                }
            }
            else if (escapeDir == eSupplyBoxMoveDir.Left)
            {
                if (-30f > transform.position.x)
                {
                    SupplyBoxState = eSupplyBoxState.ArrivedFinishPos;
                    return;
                }
            }

            // Escape runs at three times the patrol speed.
            float moveSpeed = 31.5f;
            float moveAccel = (escapeDir == eSupplyBoxMoveDir.Right ? 1f : -1f);

            Vector3 newPos = transform.position;
            newPos.x += Time.unscaledDeltaTime * moveSpeed * moveAccel;
            transform.position = newPos;
        }
    }

    /// <summary>
    /// Converts the touch from screen to world space, then copies the box's z so only the x/y
    /// distance is measured against boundRange; with the default of 3, any touch within 3 world
    /// units counts.
    /// </summary>
    private bool isInBoundSize(Vector3 inputPos)
    {
        inputPos = battleCamera.ScreenToWorldPoint(inputPos);
        inputPos.z = transform.position.z;

        float distance = (transform.position - inputPos).magnitude;

        if (distance <= boundRange)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Parks the box at x = 0, z = 0 at a fixed height above the battle area's bottom edge; only y
    /// depends on the screen layout.
    /// </summary>
    private void setDefaultPosition()
    {
        Vector3 defaultPos = App.Instance.BattleCamera.transform.position;
        defaultPos.x = 0f;
        defaultPos.y = GameHost.GameScreen.BattleOffsetLeftBottom.y + 12.2f;
        defaultPos.z = 0f;
        transform.position = defaultPos;
    }

    private void setCurStageAppearPosition()
    {
        int wreckCount = GameHost.CurStageWreckNum;
        // Unity's integer Random.Range excludes the upper bound, so the index runs from 0 to
        // wreckCount − 1.
        int appearPointIdx = UnityEngine.Random.Range(0, wreckCount);
        Wreck pointWreck = GameHost.BattleWreckGenerator[appearPointIdx];
        Vector3 wreckPos = pointWreck.transform.position;
        supplyBoxActivePosX = wreckPos.x - 30f;
    }

    /// <summary>
    /// Editor aid: the blue sphere shows the touch radius, the yellow line runs to the trigger X.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, boundRange);

        Gizmos.color = Color.yellow;
        Vector3 pos = transform.position;
        Gizmos.DrawLine(pos, new Vector3(supplyBoxActivePosX, pos.y, pos.z));
    }
}

/// <summary>
/// Reward that asks the player to watch a rewarded video before granting candy;
/// BattleSupplyBox.performItemBox replaces it with the fallback when the network is unreachable.
/// </summary>
public class SupplyBoxItem_Ads : ISupplyBoxItem
{
    private System.Action<eSFX_Priority, string, FXDestroySelf, Vector3> playOpenFXAndSFX;

    private Transform supplyBoxTrans;
    private string strSoundName;
    private FXDestroySelf openFX;
    private long touchedItemAmount;
    private DateTime ADStartTime;
    private GameData gameDB;

    public void Initialize(SupplyBoxItemInfo _itemInfo)
    {
        touchedItemAmount = _itemInfo.TouchedItemGetAmount;
        supplyBoxTrans = _itemInfo.SupplyBoxTrans;
        strSoundName = _itemInfo.StrSoundName;
        openFX = _itemInfo.OpenFX;
        playOpenFXAndSFX = _itemInfo.PlayOpenFXAndSFX;
        // Keeps GameHost's GameDB so the popup flag and cancel count can be updated from the later
        // callbacks.
        this.gameDB = GameHost.GameDB;
    }

    public void ExecuteItem()
    {
        playOpenFXAndSFX.Invoke(eSFX_Priority.Normal, strSoundName, openFX, supplyBoxTrans.position);
        // Flag stays true while the choice or video is pending and is cleared by CancelAD,
        // OnSuccessRewardAD or OnCompleteRewardAD.
        gameDB.IsOpenedSupplyBoxAdsPopup = true;
        ShowADRewardPopup();
    }

    private void ShowADRewardPopup()
    {
        var lang = App.Instance.Lang;
        // Numbers passed to lang.Word are text ids resolved by the language table.
        UIWindowInfo popup = new UIWindowInfo() { Title = lang.Word(50780000) , Content = lang.Word(50785001) };
        
        popup.ShowCandy = true;
        popup.ResourceAmount = touchedItemAmount;
        popup.LBActive = true;
        popup.LBttnText = lang.Word(12);
        // Left button declines: plays the no sound and counts a cancel.
        popup.LBttnAction = () =>
        {
            App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_No");
            CancelAD();
        };
        popup.MBActive = false;
        popup.RBActive = true;
        popup.RBttnText = lang.Word(50730000);
        // Right button accepts and starts the video request.
        popup.RBttnAction = () =>
        {
            App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_Yes");
            RequestAD();
        };
        // Back behaves exactly like the left button, so backing out also counts as a cancel.
        popup.BackAction = () =>
        {
            popup.LBttnAction();
        };
        popup.WidthSize = 150;
        popup.HeightSize = 120;
        App.Instance.UI.ShowPopupWindow(popup);
    }

    private void RequestAD()
    {
        // Blocks UI input until OnCompleteRewardAD dismisses the blocker; the start time recorded
        // here is what ReserveADTime measures from.
        App.Instance.UI.CallBlocker(true);
        ADStartTime = App.Instance.CurrentTime;
        App.Instance.ADs.ReqestShowRewardVideo(OnCompleteRewardAD);
    }

    private void OnCompleteRewardAD(ADServiceComponent.eRewardVideoResult result)
    {
        App.Instance.UI.DismissBlocker();
        // UNKNOWN and FAIL_LOAD count as a cancel once the fail popup's action runs; SOLD_OUT
        // still grants the reward after its popup; PLAY_COMPLETE grants it directly. A result not
        // listed grants nothing.
        switch (result)
        {
            case ADServiceComponent.eRewardVideoResult.UNKNOWN:
                GameHost.LobbyRuler.ShopADPart.ShowADFailPopup(50780000, 50780010, () => { CancelAD(); });
                break;

            case ADServiceComponent.eRewardVideoResult.FAIL_LOAD:
                GameHost.LobbyRuler.ShopADPart.ShowADFailPopup(50780000, 50780011, () => { CancelAD(); });
                break;

            case ADServiceComponent.eRewardVideoResult.SOLD_OUT:
                GameHost.LobbyRuler.ShopADPart.ShowADFailPopup(50780000, 50780012, () => { OnSuccessRewardAD(); });
                break;

            case ADServiceComponent.eRewardVideoResult.PLAY_COMPLETE:
                OnSuccessRewardAD();
                break;
        }

        // Cleared for every result, even while a fail popup is still showing, and the cooldowns
        // are shifted whether or not the reward was granted.
        gameDB.IsOpenedSupplyBoxAdsPopup = false;
        ReserveADTime();
    }
    
    private void OnSuccessRewardAD()
    {
        // Adds the full stored amount at once, unlike the candy box, which requests drops.
        UserProperty.Candy.Value += touchedItemAmount;
        string content = string.Format(App.Instance.Lang.Word(50730010), touchedItemAmount);
        App.Instance.UI.ShowSplash(content, GameHost.Bind.CandySprite);
        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_BuyCandy");
        // A successful view resets the counter that CancelAD increments.
        gameDB.SupplyBoxADCancelCount = 0;
        gameDB.IsOpenedSupplyBoxAdsPopup = false;
    }

    private void ReserveADTime()
    {
        // Time from the request to the callback, including any time spent loading or watching.
        TimeSpan viewingTime = App.Instance.CurrentTime - ADStartTime;

        List<eCoolTime> coolTimeTypes = new List<eCoolTime>() {
                eCoolTime.ADCandy,
                eCoolTime.ADSpeedBuff,
                eCoolTime.ADGoldBuff,
                eCoolTime.ADRecovery
            };

        foreach (var eachType in coolTimeTypes)
        {
            // Only running cooldowns are pushed back: a 40-second ad moves each active finish time
            // 40 seconds later and leaves finished ones untouched.
            if (UserProperty.IsUnderCoolTime(eachType))
            {
                UserProperty.CoolTimeFinishDic[eachType] += viewingTime;
            }
        }

        UserProperty.AddBeastStackForTime(viewingTime);
    }

    private void CancelAD()
    {
        gameDB.SupplyBoxADCancelCount++;
        gameDB.IsOpenedSupplyBoxAdsPopup = false;
    }
}

/// <summary>
/// Grants candy through drops at the box's position.
/// </summary>
public class SupplyBoxItem_Candy : ISupplyBoxItem
{
    private System.Action<eSFX_Priority, string, FXDestroySelf, Vector3> playOpenFXAndSFX;

    private Transform supplyBoxTrans;
    private string strSoundName;
    private FXDestroySelf openFX;
    private long touchedItemAmount;
    private int iconCount;

    public void Initialize(SupplyBoxItemInfo _itemInfo)
    {
        touchedItemAmount = _itemInfo.TouchedItemGetAmount;
        iconCount = _itemInfo.ItemIconCount;
        supplyBoxTrans = _itemInfo.SupplyBoxTrans;
        strSoundName = _itemInfo.StrSoundName;
        openFX = _itemInfo.OpenFX;
        playOpenFXAndSFX = _itemInfo.PlayOpenFXAndSFX;
    }

    public void ExecuteItem()
    {
        playOpenFXAndSFX.Invoke(eSFX_Priority.Normal, strSoundName, openFX, supplyBoxTrans.position);

        // One drop request per icon, each carrying the whole amount: iconCount 3 and amount 10
        // make three requests of 10. The long amount is narrowed to int for each call.
        for (int i = 0; i < iconCount; i++)
        {
            GameHost.RequestCandyDrop(supplyBoxTrans.position, (int)touchedItemAmount);
        }
    }
}

/// <summary>
/// Grants gold with a single drop request.
/// </summary>
public class SupplyBoxItem_Gold : ISupplyBoxItem
{
    private long touchedItemAmount;
    private int iconCount;
    private System.Action<eSFX_Priority, string, FXDestroySelf, Vector3> playOpenFXAndSFX;

    private Transform supplyBoxTrans;
    private string strSoundName;
    private FXDestroySelf openFX;

    public void Initialize(SupplyBoxItemInfo _itemInfo)
    {
        touchedItemAmount = _itemInfo.TouchedItemGetAmount;
        iconCount = _itemInfo.ItemIconCount;
        supplyBoxTrans = _itemInfo.SupplyBoxTrans;
        strSoundName = _itemInfo.StrSoundName;
        openFX = _itemInfo.OpenFX;
        playOpenFXAndSFX = _itemInfo.PlayOpenFXAndSFX;
    }

    public void ExecuteItem()
    {
        playOpenFXAndSFX.Invoke(eSFX_Priority.Normal, strSoundName, openFX, supplyBoxTrans.position);
        // Unlike the candy and meat boxes, the icon count is passed to GameHost rather than looped
        // here.
        GameHost.RequestGoldDrop(supplyBoxTrans.position, touchedItemAmount, 1, iconCount, false);
    }
}

/// <summary>
/// Heals all beasts by a fraction read from TouchedDemicalAmount.
/// </summary>
public class SupplyBoxItem_Heal : ISupplyBoxItem
{
    private System.Action<eSFX_Priority, string, FXDestroySelf, Vector3> playOpenFXAndSFX;

    private Transform supplyBoxTrans;
    private string strSoundName;
    private FXDestroySelf openFX;
    private float healPercent;

    public void Initialize(SupplyBoxItemInfo _itemInfo)
    {
        healPercent = _itemInfo.TouchedDemicalAmount;
        supplyBoxTrans = _itemInfo.SupplyBoxTrans;
        strSoundName = _itemInfo.StrSoundName;
        openFX = _itemInfo.OpenFX;
        playOpenFXAndSFX = _itemInfo.PlayOpenFXAndSFX;
    }

    public void ExecuteItem()
    {
        playOpenFXAndSFX.Invoke(eSFX_Priority.Normal, strSoundName, openFX, supplyBoxTrans.position);
        // Callback given to HealToWholeBeast, which supplies the position and parent for each
        // effect it plays.
        var healCallBack = new System.Action<Vector3, Transform>(
            (Vector3 pos, Transform parent) =>
            {
                FXDestroySelf healFX;
                // Amounts up to 0.3 use the normal effect: 0.3 plays SupplyBox_HealFX, while 0.35
                // plays SupplyBox_SuperHealFX.
                if (healPercent <= .3f)
                {
                    healFX = App.Instance.FXElements.SupplyBox_HealFX;
                }
                else
                {
                    healFX = App.Instance.FXElements.SupplyBox_SuperHealFX;
                }
                GameHost.PlayFX(healFX.gameObject, pos, parent);
            });
        GameHost.HealToWholeBeast(healPercent, healCallBack);

    }
}

/// <summary>
/// Same drop pattern as the candy box, using meat drops.
/// </summary>
public class SupplyBoxItem_Meat : ISupplyBoxItem
{
    private Transform supplyBoxTrans;
    private long touchedItemAmount;
    private string strSoundName;
    private int iconCount;
    private FXDestroySelf openFX;
    private System.Action<eSFX_Priority, string, FXDestroySelf, Vector3> playOpenFXAndSFX;

    public void Initialize(SupplyBoxItemInfo _itemInfo)
    {
        supplyBoxTrans = _itemInfo.SupplyBoxTrans;
        touchedItemAmount = _itemInfo.TouchedItemGetAmount;
        strSoundName = _itemInfo.StrSoundName;
        iconCount = _itemInfo.ItemIconCount;
        openFX = _itemInfo.OpenFX;
        playOpenFXAndSFX = _itemInfo.PlayOpenFXAndSFX;
    }

    public void ExecuteItem()
    {
        playOpenFXAndSFX.Invoke(eSFX_Priority.Normal, strSoundName, openFX, supplyBoxTrans.position);
        for (int i = 0; i < iconCount; i++)
        {
            GameHost.RequestMeatDrop(supplyBoxTrans.position, (int)touchedItemAmount);
        }
    }
}

/// <summary>
/// Fires a meteor projectile from the front beast across the battle width.
/// </summary>
public class SupplyBoxItem_Meteo : ISupplyBoxItem
{
    private System.Action<eSFX_Priority, string, FXDestroySelf, Vector3> playOpenFXAndSFX;

    private Transform supplyBoxTrans;
    private string strSoundName;
    private FXDestroySelf openFX;

    public void Initialize(SupplyBoxItemInfo _itemInfo)
    {
        supplyBoxTrans = _itemInfo.SupplyBoxTrans;
        strSoundName = _itemInfo.StrSoundName;
        openFX = _itemInfo.OpenFX;
        playOpenFXAndSFX = _itemInfo.PlayOpenFXAndSFX;
    }

    public void ExecuteItem()
    {
        playOpenFXAndSFX.Invoke(eSFX_Priority.Normal, strSoundName, openFX, supplyBoxTrans.position);
        Vector3 spawnPos = getSpawnPos();

        float effectXOffset = 10f;

        ProjectileAttr projectileAttr = getProjectileAttr(true);
        projectileAttr.TargetPosition = spawnPos;
        // Range covers the whole battle world width plus a 10-unit margin.
        projectileAttr.AffectRange = GameHost.GameScreen.BattleWorldWidth + effectXOffset;

        ProjectileRes res = GameHost.ProjectileResFactory[eProjectileType.SupplyBox_Meteor];
        // Instantiated with no parent, so the projectile does not follow the box.
        var player = GameObjectCreator.Instantiate<ProjectilePlayer>(res.ProjectilePrefab.gameObject, spawnPos, null, null);
        player.Initialize(res, projectileAttr, null);
        player.Play();
    }

    /// <summary> 가장 오른쪽 펫의 x와 3번 레인의 y </summary>
    private Vector3 getSpawnPos()
    {
        // x falls back to 0 when the finder returns null; the array is ordered right-most first,
        // so index 0 is the front beast.
        float spawnPosX = 0f;
        Vector3 spawnPosY = GameHost.BattleLaneHandler[3];
        Beast[] rightSideOrderBeasts = GameHost.BattleBeastGenerator.Finder.FindBeastOrderByDescRightSide;

        if (rightSideOrderBeasts != null)
            spawnPosX = rightSideOrderBeasts[0].transform.position.x;

        return new Vector3() { x = spawnPosX, y = spawnPosY.y, z = 0};
    }

    /// <summary>
    /// With playAfterDestory set, the projectile's GameObject is destroyed when its player reports
    /// death; without it no cleanup is attached here.
    /// </summary>
    protected virtual ProjectileAttr getProjectileAttr(bool playAfterDestory = false)
    {
        ProjectileAttr projectileAttr = GameHost.GameDB.GetProjectileAttr(eProjectileType.SupplyBox_Meteor, null);
        if (playAfterDestory)
        {
            projectileAttr.OnProjectilePlayerDeath = (player) =>
            {
                UnityEngine.Object.Destroy(player.gameObject);
            };
        }
        return projectileAttr;
    }
}

/// <summary>
/// Plays the opening effect and triggers GameHost's beast speed-up.
/// </summary>
public class SupplyBoxItem_SpeedUp : ISupplyBoxItem
{
    private System.Action<eSFX_Priority, string, FXDestroySelf, Vector3> playOpenFXAndSFX;

    private Transform supplyBoxTrans;
    private string strSoundName;
    private FXDestroySelf openFX;

    public void Initialize(SupplyBoxItemInfo _itemInfo)
    {
        supplyBoxTrans = _itemInfo.SupplyBoxTrans;
        strSoundName = _itemInfo.StrSoundName;
        openFX = _itemInfo.OpenFX;
        playOpenFXAndSFX = _itemInfo.PlayOpenFXAndSFX;
    }

    public void ExecuteItem()
    {
        playOpenFXAndSFX.Invoke(eSFX_Priority.Normal, strSoundName, openFX, supplyBoxTrans.position);
        GameHost.SpeedUpBeastBySupplyBox();
    }
}
