/*
 * Drives a beast shown outside battle, either as a lobby beast that can be dragged, locked and
 * rested, or as a static book entry. InitializeBeastSpirit sets up the collider, stamina gauge,
 * lock icon, sorting, layers and the lobby state machine. InitializeBookBeast turns the animator
 * off, removes the collider and draws on the UI layer. The mouse callbacks share the touch fields.
 * A press records its start and enters Lobby_Picked. A drag follows the pointer once it passes
 * LockDragThreshold, or toggles the lock after a long or hard press. Release hands the beast to
 * the battle slot.
 */
using UnityEngine;

public class BeastSpirit : Beast
{
    private GameObject lockObj;
    private float height;
    private float touchAdjust;
    private CircleCollider2D circleColl;
    private UnityEngine.Rendering.SortingGroup sortGroup;
    private string sortDefaultLayer;
    private bool isBookSpirit;
    private bool wasMoveAni;
    
    /// <summary>
    /// Seconds the pointer has been held without dragging. It resets on each press and counts
    /// unscaled time, so the time scale does not affect it.
    /// </summary>
    public float TouchTime;
    /// <summary>
    /// Set by OnMouseDown. Drag and release events are ignored until a press on this beast has been
    /// seen.
    /// </summary>
    private bool firstTouched;
    /// <summary>
    /// Set after a long-press lock toggle. It stops further drag handling, so the lock cannot
    /// toggle again until the next press.
    /// </summary>
    private bool touchForLock;
    private float dragedDist;

    private Vector3 firstTouchPos = Vector3.zero;
    /// <summary>
    /// These are the pointer and beast positions when dragging began. The beast is placed at
    /// dragStartBeastPos plus the pointer's offset from dragStartTouchPos.
    /// </summary>
    private Vector3 dragStartTouchPos = Vector3.zero;
    private Vector3 dragStartBeastPos = Vector3.zero;
    private Vector3 currentTouchWorldPos = Vector3.zero;

    public BeastSpirit()
    {
    }
    
    public int ID { get { return this.SelfData.ID; } }
    /// <summary>
    /// World-space distance the pointer must move from the press point before the press counts as a
    /// drag rather than a lock gesture.
    /// </summary>
    public static float LockDragThreshold = 1f;

    public Camera LobbyCamera{get { return App.Instance.LobbyCamera; } }
    public Transform Pivot{ get; set; }
    public bool IsDrag { get; private set; }
    
    private int lobbyLayer{ get { return GameHost.GameDB.LobbyBeastLayer; } }
    private float sizeConst { get { return GameHost.LobbyRuler.BeastSize; } }
    private float topLimit { get { return GameHost.Bind.Lobby.BeastRenderLimitY; } }
    
    public void InitializeBeastSpirit(ePawnState startState)
    {
        this.Animator = this.GetComponent<Animator>();

        Rigidbody2D rigidBody = this.GetComponent<Rigidbody2D>();
        // Lobby beasts keep no Rigidbody2D; they are moved here only by setting
        // transform.position.
        GameObject.Destroy(rigidBody);

        this.circleColl = this.GetComponent<CircleCollider2D>();
        this.SetColl2D(this.circleColl);
        
        this.InitializeMainGauge();
        // Moves the gauge slightly below where InitializeMainGauge placed it and puts it on the
        // lobby layer.
        this.MainGauge.transform.localPosition += new Vector3(0, -0.065f, 0);
        this.MainGauge.GaugeColor = Color.yellow;
        this.MainGauge.gameObject.layer = this.lobbyLayer;
        this.SetStaminaGauge();

        GameObject lockPrefab = App.Instance.UIElements.LockObj;
        this.lockObj = GameObject.Instantiate(lockPrefab);
        this.lockObj.transform.SetParent(base.transform);
        this.lockObj.transform.localScale = Vector3.one;
        this.lockObj.transform.localPosition =
            new Vector2( -0.1f, 0.065f );
        // The lock icon starts visible only if the beast's data is already locked.
        this.lockObj.SetActive(this.SelfData.IsLock);
        
        this.sortGroup = this.GetComponentInChildren<UnityEngine.Rendering.SortingGroup>();
        // The default sorting layer is saved so ResetSortLayer can return to it after
        // SetSortLayerToUI.
        this.sortDefaultLayer = this.sortGroup.sortingLayerName;
        this.sortGroup.sortingOrder = 1;

        // If several children are named Pivot, the last one found is kept.
        Transform[] childTrans = this.GetComponentsInChildren<Transform>();
        for(int i = 0; i < childTrans.Length; i++)
        {
            if(childTrans[i].name == "Pivot")
            {
                this.Pivot = childTrans[i];
            }
        }

        CalculateHeight();

        // The offset is raised by 0.1 before touchAdjust is taken from it. With an old offset y of
        // 0 and sizeConst 2, touchAdjust is 0.1 × 2 × 0.75 = 0.15.
        this.circleColl.offset = 
            this.circleColl.offset + new Vector2(0, 0.1f);

        // CalculateHeight always sets 0.36, so the radius is 0.324.
        this.circleColl.radius = this.height * 0.9f;
        // touchAdjust is subtracted from every pointer world y in the mouse handlers.
        this.touchAdjust = this.circleColl.offset.y * this.sizeConst * 0.75f;

        this.gameObject.layer = this.lobbyLayer;
        // Sets the layer on all children, including inactive ones. The root was set just above.
        this.ChangeBeastLayer(this.gameObject.transform, this.lobbyLayer);
        this.FindSpriteRenders( this.gameObject.transform );
        this.ChangeBeastMaterial(App.Instance.BeastElements.LobbyMaterial);
        this.SetSpriteColor(Color.gray);
        this.isBookSpirit = false;
        // Lobby states are registered last, after rendering is set up, and then InitializeState
        // receives the start state.
        this.createBeastLobbyStates(startState);
    }

    public void InitializeBookBeast()
    {
        this.Animator = this.GetComponent<Animator>();
        // A book beast stays static: its animator is off and it has no rigidbody. It also has no
        // collider, so Unity sends it no mouse events, and it is drawn at UI order -1.
        this.Animator.enabled = false;

        Rigidbody2D rigidBody = this.GetComponent<Rigidbody2D>();
        GameObject.Destroy(rigidBody);

        this.sortGroup = this.GetComponentInChildren<UnityEngine.Rendering.SortingGroup>();

        this.SetSortLayerToUI();
        this.sortGroup.sortingOrder = -1;

        Transform[] childTrans = this.GetComponentsInChildren<Transform>();
        for(int i = 0; i < childTrans.Length; i++)
        {
            if(childTrans[i].name == "Pivot")
            {
                this.Pivot = childTrans[i];
            }
        }

        this.circleColl = this.GetComponent<CircleCollider2D>();
        GameObject.Destroy(this.circleColl);

        this.gameObject.layer = this.lobbyLayer;
        this.ChangeBeastLayer(this.gameObject.transform, this.lobbyLayer);
        this.FindSpriteRenders( this.gameObject.transform );
        this.ChangeBeastMaterial(App.Instance.BeastElements.LobbyMaterial);
        this.SetSpriteColor(Color.gray);
        this.isBookSpirit = true;
    }
    /// <summary>
    /// 스태미너 회복
    /// </summary>
    public void RecoveryStamina()
    {
        // No recovery happens while stamina is full or while the beast is a battle member.
        // Otherwise the lobby recovery amount from GameDB is added.
        if(IsFullStamina)
        {
            return;
        }

        if(this.SelfData.IsBattleMember)
        {
            return;
        }

        float recovery = GameHost.GameDB.GetBeastLobbyRecovery(this.ID);
        this.SelfData.Stamina += recovery;
        this.SetStaminaGauge();
    }

    public void RecoveryFullStamina()
    {
        // Sets stamina straight to the maximum from GameDB, whatever the current value is.
        this.SelfData.Stamina = GameHost.GameDB.GetBeastMaxStamina(this.ID);
        this.SetStaminaGauge();
    }

    private void CalculateHeight()
    {
        this.height = 0.36f; 
    }

    private void ChangeBeastMaterial(Material mat)
    {
        for(int i = 0; i < this.SpriteRenderers.Count; i++)
        {
            // Every renderer except those named BottomShadow gets the material. Assigning
            // sharedMaterial swaps the asset without creating a per-renderer copy.
            if( this.SpriteRenderers [ i ].gameObject.name != "BottomShadow")
            {
                this.SpriteRenderers[i].sharedMaterial = mat;
            }
        }
    }

    private void ChangeBeastLayer(Transform target , int layer)
    {
        // The array includes inactive children and the target itself, which is why the target is
        // skipped.
        Transform[] allChild = target.GetComponentsInChildren<Transform>(true);
        for(int i = 0; i < allChild.Length; i++)
        {
            if(target == allChild [ i ])
            {
                continue;
            }
            allChild [ i ].gameObject.layer = layer;
            this.ChangeBeastLayer(allChild [ i ] , layer);
        }
    }

    private void createBeastLobbyStates(ePawnState startState)
    {
        // Each lobby state is registered under its key, and InitializeState then starts at
        // startState.
        this.StateList.Add(ePawnState.Lobby_Idle, new BeastStateLobby_Idle(this));
        this.StateList.Add(ePawnState.Lobby_Spawn, new BeastStateLobby_Spawn(this));
        this.StateList.Add(ePawnState.Lobby_Stroll, new BeastStateLobby_Stroll(this));
        this.StateList.Add(ePawnState.Lobby_OutFence, new BeastStateLobby_OutFence(this));
        this.StateList.Add(ePawnState.Lobby_Picked, new BeastStateLobby_Picked(this));
        this.StateList.Add(ePawnState.Lobby_Paused, new BeastStateLobby_Paused(this));
        this.InitializeState(startState);
    }

    public void SetSortLayerToUI()
    {
        this.sortGroup.sortingLayerName = "UI";
        // Order 10 on the UI layer is used while the beast is held. ResetSortLayer returns to the
        // saved layer at order 1.
        this.sortGroup.sortingOrder = 10;
    }

    public void ResetSortLayer()
    {
        this.sortGroup.sortingLayerName = this.sortDefaultLayer;
        this.sortGroup.sortingOrder = 1;
    }
    
    public void DropOnLobby()
    {
        //목장으로 드롭한거
        this.ResetSortLayer();
        this.SetCurrentState(ePawnState.Lobby_Idle);
    }
    
    public override void OnStepLand(float posX)
    {
        // Landing on a step sets IsHoldMoving and departing clears it; posX is not used.
        this.IsHoldMoving = true;
    }

    public override void OnStepDepart()
    {
        this.IsHoldMoving = false;
    }

    public override void SetSpriteColor(Color _color)
    {
        for(int i = 0; i < SpriteRenderers.Count; i ++)
        {
            this.SpriteRenderers[i].color = _color;
        }
    }

    public void SetBeastSize(float size)
    {
        base.transform.localScale = Vector3.one * size;
        // The gauge is scaled by 2/size so its world scale stays 2. Size 4 gives the beast scale 4
        // and the gauge local scale 0.5.
        this.MainGauge.transform.localScale = Vector3.one * ( 1 / size ) * 2;
    }

    public void SetLobbyGrid()
    {
        Vector3 pos = this.transform.position;
        // Converts the current world position to lobby grid cells and stores them in the beast's
        // data.
        int gridX = GameHost.Bind.Lobby.GetGridXFromPos(pos.x);
        int gridY = GameHost.Bind.Lobby.GetGridYFromPos(pos.y);
        this.SelfData.SetGrid(gridX, gridY);
    }

    public void SetMoveState(bool isMove)
    {
        // The flag is stored even when the animator cannot take it yet, which happens when the
        // object is inactive or has no bound playables.
        this.wasMoveAni = isMove;
        if(this.gameObject.activeInHierarchy && this.Animator.hasBoundPlayables)
        {
            this.Animator.SetBool("IsMove", isMove);
        }
    }

    private void OnEnable()
    {
        // With no Animator yet there is nothing to set. Otherwise the move flag is reapplied from
        // the current state, and only Lobby_Stroll counts as moving.
        if(null == this.Animator)
        {
            return;
        }

        if(this.CurrentState == ePawnState.Lobby_Stroll)
        {
            this.SetMoveState(true);
        }
        else
        {
            this.SetMoveState(false);
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Book beasts have no lobby states, so pause changes are ignored for them. Lobby beasts go
        // to Lobby_Paused and return to Lobby_Idle on resume.
        if(this.isBookSpirit)
        {
            return;
        }

        if(pauseStatus)
        {
            this.SetCurrentState(ePawnState.Lobby_Paused);
        }
        else
        {
            this.SetCurrentState(ePawnState.Lobby_Idle);
        }
    }

    //--------------------------------------------------------------------------
    
    private void OnMouseDown()
    {
        GameHost.LobbyRuler.IsOnClickBeast = true;
        // The press is converted to world space and shifted down by touchAdjust, the same shift
        // applied to every drag position.
        Vector3 tpPos = this.LobbyCamera.ScreenToWorldPoint(Input.mousePosition);
        this.firstTouchPos = tpPos;
        this.firstTouchPos.y -= this.touchAdjust;
        this.IsDrag = false;
        this.TouchTime = 0;    
        this.firstTouched = true;
        this.touchForLock = false;
        // The beast is drawn on the UI layer while held; DropOnLobby restores the default layer.
        this.SetSortLayerToUI();
        GameHost.Bind.RequestNoTouchGuide(UINoneTouchGuide.Requestor.Beast);
        this.SetCurrentState(ePawnState.Lobby_Picked);
    }

    private void OnMouseDrag()
    {
        if(this.firstTouched == false)
        {
            return;
        }

        if(this.touchForLock)
        {
            return;
        }

        Vector3 tpPos = this.LobbyCamera.ScreenToWorldPoint(
            Input.mousePosition);
        tpPos.y -= this.touchAdjust;

        // Distance the pointer moved since the last drag event; it sets the catch-up speed below.
        float dirLength = ( tpPos - this.currentTouchWorldPos ).magnitude;//방향
        this.currentTouchWorldPos = tpPos;

        if(this.IsDrag)
        {
            // The beast follows the pointer's offset from dragStartTouchPos, is never placed above
            // topLimit, and is flattened to z 0.
            Vector3 dirVal = this.currentTouchWorldPos - this.dragStartTouchPos;
            dirVal.z = 0;
            Vector3 movePosition = this.dragStartBeastPos + dirVal;
            movePosition.y = movePosition.y >= this.topLimit? this.topLimit : movePosition.y;
            movePosition.z = 0;
            this.transform.position = movePosition;

            if(dirLength > 0)
            {
                // The beast's anchor is pulled toward the drag's start touch, which brings the
                // beast gradually under the pointer. For example, 0.016 s and 0.5 units of
                // movement give t = 0.08, an 8% step, and Lerp treats t above 1 as 1.
                float t = Time.unscaledDeltaTime * dirLength * 10f; //마우스 드래그 거리 =~ 1
                this.dragStartBeastPos = Vector3.Lerp(this.dragStartBeastPos, this.dragStartTouchPos, t);
            }
        }
        else
        {
            Vector3 len = this.currentTouchWorldPos - this.firstTouchPos;
            len.z = 0;
            this.dragedDist = len.magnitude;
            // Past the threshold the press becomes a drag. The start touch is re-read from the
            // pointer with the same touchAdjust shift.
            if(this.dragedDist > LockDragThreshold)
            {
                this.dragStartTouchPos = this.LobbyCamera.ScreenToWorldPoint(Input.mousePosition);
                this.dragStartTouchPos.y -= this.touchAdjust;
                this.dragStartBeastPos = this.transform.position;            
                this.IsDrag = true;
            }
            else
            {
                // While UserProperty.Tutorial is under 300, a still press neither locks nor counts
                // time.
                if(UserProperty.Tutorial < 300)
                {
                    return;
                }

                // On pressure-sensitive screens, a press above pressure 1 and at 75% or more of
                // the maximum toggles the lock at once. The rest of that gesture then becomes a
                // drag.
                if(Input.touchPressureSupported)
                {
                    if(Input.GetTouch(0).pressure > 1 && this.dragedDist <= LockDragThreshold * 1.25f)
                    {
                        float mp = Input.GetTouch(0).maximumPossiblePressure;
                        if(Input.GetTouch(0).pressure >= mp * 0.75f)
                        {
                            this.onLock();
                            this.displayLockInfo();
                            this.dragStartTouchPos = this.currentTouchWorldPos;
                            this.dragStartBeastPos = this.transform.position;
                            this.IsDrag = true;
                            return;
                        }
                    }
                }

                // Otherwise the lock toggles after one second of unscaled holding. touchForLock
                // then blocks further drag handling until release.
                if(this.TouchTime < 1f)
                {
                    this.TouchTime += Time.unscaledDeltaTime;
                }
                else if(this.TouchTime >= 1 )
                {
                    this.onLock();
                    this.displayLockInfo();     
                    this.touchForLock = true;               
                }
            }
        }
    }

    private void OnMouseUp()
    {
        if(this.firstTouched == false)
        {
            return;
        }
        // Clears the press state so the next drag needs a new press, then passes the beast to
        // BattleSlot.CheckBeastDropAction.
        GameHost.LobbyRuler.IsOnClickBeast = false;
        this.firstTouched = false;
        this.touchForLock = false;
        this.dragedDist = 0;
        GameHost.LobbyRuler.BattleSlot.CheckBeastDropAction(this);
    }

    private void displayLockInfo()
    {
        // Shows the effect and icon for the current lock state, so it must run after onLock has
        // flipped it.
        if(this.SelfData.IsLock)
        {
            GameHost.BeastLockFXPool.PopObj(this.transform.position);
            this.lockObj.SetActive(true);
        }
        else
        {
            GameHost.BeastUnlockFXPool.PopObj(this.transform.position);
            this.lockObj.SetActive(false);
        }
    }

    private void onLock()
    {
        // Flips the lock flag in the beast's data and plays the lock or unlock sound that matches
        // the new value.
        this.SelfData.IsLock = !this.SelfData.IsLock;
        if(this.SelfData.IsLock)
        {
            App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_BeastLock");
        }
        else
        {
            App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_BeastUnlock");
        }
    }
}
