/*
 * Drives the lobby creator that spawns beasts. A micro-coroutine refills a stack counter on a
 * timer and shows the progress in Gauge. A tap spends one stack to summon a beast dropped in a
 * cage, and press-and-drag moves the creator within limits computed in Initialize. Initialize must
 * run first, because it caches the camera, scale, max stack and create time the other methods
 * read. Each successful summon is announced through the static OnSummonBeast broadcaster.
 */
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIBeastCreator : UIEventTrigger
{
	// Enums
	public enum Phase
	{
		TouchUp,
		TouchDown,
		Drag
	}

	// Animations
	public Animator Animator;

	// UIs
	public Slider Gauge;
	public Text StackCount;
	public Text MaxCount;

	/// <summary>
	/// Static, so every OnSummonBeast listener hears summons made by any instance.
	/// </summary>
	private static Broadcaster.MIC onSummonBeastMIC = new Broadcaster.MIC();

	private int cachedMaxStack;
	private float cachedCreateTime;
	private Camera lobbyCamera;
	private Vector2 firstTouchPos;
	private Vector2 dragStartPos;
	private Vector3 scale;
	private Phase phase;

	public static Broadcaster OnSummonBeast { get { return onSummonBeastMIC.Broadcaster; } }
	public float Radius { get; set; }
	public float PositionCorrectY { get; set; }

	public void Initialize()
	{
		ReloadBeastStackCountUI();
		cachedMaxStack = GameHost.GameDB.CreatorMaxStack;
		SetUITextValue(MaxCount, cachedMaxStack);
		cachedCreateTime = GameHost.GameDB.CreatorTime;
		lobbyCamera = App.Instance.LobbyCamera;
		scale = transform.localScale;
		
		// These values feed both the drag limits below and the editor gizmo.
		Radius = 5.5f;
		PositionCorrectY = -1f;

		Observable.FromMicroCoroutine(CreatorUpdate).Subscribe();

		InitializeDrag();

		// With Radius 5.5, x spans ±(LobbyOffsetRight − 3.9875), the lowest y is fence z + 3.19
		// and the highest is floor top − 4.07. DragLimit stores min x, max x, min y and max y in
		// that order, matching the clamps in OnPointerDragDelegate.
		Vector4 fenceInfo = GameHost.Bind.Lobby.LobbyFence;
		float xLimit = GameHost.GameScreen.LobbyOffsetRight - (Radius * 0.725f);
		float yTopLimit = GameHost.GameScreen.LobbyWorldOffsetFloorTop - (Radius * 0.74f);
		float yLimit = fenceInfo.z + (Radius * 0.58f);
		DragLimit = new Vector4(-xLimit, xLimit, yLimit, yTopLimit);

		Vector3 tempPos = transform.position;
		tempPos.y = GameHost.Bind.Lobby.LobbyFence.z + 3.25f;
		transform.position = tempPos;

		GameHost.LobbyRuler.RequestBeastGetawayFromCreator();
	}

	public override void OnPointerDownDelegate(PointerEventData data)
	{
		// While a beast is being clicked the press is ignored and phase stays TouchUp, so the drag
		// callbacks that follow also return early.
		if(GameHost.LobbyRuler.IsOnClickBeast)
		{
			return;
		}
		firstTouchPos = data.position;
		phase = Phase.TouchDown;
	}

	public override void OnPointerUpDelegate(PointerEventData data)
	{
		// A release still in TouchDown means no drag began, so it counts as a tap and summons at a
		// random spot inside the fence; after a drag the creator lands instead.
		if(phase == Phase.TouchDown)
		{
			Vector2 spawnPos = GameHost.Bind.Lobby.GetRandomPosInsideFence(3f);
			RequestSummon(spawnPos);
		}
		else
		{
			SetLandState();
		}
		
		phase = Phase.TouchUp;
	}

	public override void OnPointerBeginDragDelegate(PointerEventData data)
	{
		if(phase == Phase.TouchUp)
		{
			return;
		}

		dragStartPos = data.position;
		SetMoveState();
	}

	public override void OnPointerDragDelegate(PointerEventData data)
	{
		if(phase == Phase.TouchUp)
		{
			return;
		}

		// Each drag event eases firstTouchPos toward dragStartPos by ten times the frame time,
		// about 0.17 at 60 fps. The target point, firstTouchPos plus the finger's offset since the
		// drag began, therefore glides onto the finger instead of jumping to it.
		firstTouchPos = Vector2.Lerp(firstTouchPos, dragStartPos, Time.unscaledDeltaTime * 10);

		Vector2 posDelta = data.position - dragStartPos;
		Vector2 nextPos = firstTouchPos + posDelta;
		// The screen point is converted to world space and clamped to DragLimit on each axis
		// before the creator moves.
		Vector2 nextWorldPos = (Vector2)lobbyCamera.ScreenToWorldPoint(nextPos);
		
		nextWorldPos.y = nextWorldPos.y < DragLimit.z
							? DragLimit.z 
							: nextWorldPos.y > DragLimit.w
								? DragLimit.w
								: nextWorldPos.y;

		nextWorldPos.x = nextWorldPos.x < DragLimit.x
							? DragLimit.x 
							: nextWorldPos.x > DragLimit.y
								? DragLimit.y
								: nextWorldPos.x;

		transform.position = nextWorldPos;
	}

	public void SetMoveState()
	{
		phase = Phase.Drag;

		// Grows by 10% while carried; SetLandState restores the scale cached in Initialize.
		transform.localScale *= 1.1f;
		GameHost.Bind.RequestNoTouchGuide(UINoneTouchGuide.Requestor.Creator);
	}

	public void SetLandState()
	{
		phase = Phase.TouchUp;

		transform.localScale = scale;
		GameHost.LobbyRuler.RequestBeastGetawayFromCreator();
	}

	public void RequestSummon(Vector2 spawnPos)
	{
		SummonBeast(spawnPos);
		Animator.SetTrigger("SummonBeast");
		// Random.Range with int bounds excludes 4, so one of sounds 1 to 3 plays.
		App.Instance.Sound.Fx.Play(eSFXType.UI, string.Format("Lobby_BeastCreateEmpty{0}", UnityEngine.Random.Range(1, 4)));
	}

	public void SummonBeast(Vector2 spawnPos, bool showWarning = true)
	{
		if(UserProperty.CreatorStack.Value <= 0)
		{
			return;
		}

		// With showWarning false the empty-room check is skipped and the summon goes ahead.
		if(showWarning && GameHost.GameDB.HasEmptyRoomLobby == false)
		{
			App.Instance.UI.ShowSplash(App.Instance.Lang.Word(51300010));
			return;
		}

		UserProperty.CreatorStack.Value -= 1;
		UserProperty.BeastSummonCount.Value += 1;
		ReloadBeastStackCountUI();

		BeastSpirit newBeast = GameHost.LobbyRuler.RequestBeastSummon(spawnPos);
		// The new beast is locked and hidden, and the cage, dropped from just below
		// BeastRenderLimitY at the same x, is handed the beast and its landing spot.
		newBeast.SelfData.IsLock = true;
		newBeast.gameObject.SetActive(false);

		Vector2 nowPos = spawnPos;
		nowPos.y = GameHost.Bind.Lobby.BeastRenderLimitY - 1f;
		ItemBeastCage beastCage = GameHost.BeastUncageFXPool.PopObj(nowPos);
		beastCage.DropCage(newBeast, spawnPos);

		onSummonBeastMIC.Say();
	}

	public void ReloadMaxStackInfo()
	{
		cachedMaxStack = GameHost.GameDB.CreatorMaxStack;
		SetUITextValue(MaxCount, cachedMaxStack);
	}

	public void ReloadCreateTimeInfo()
	{
		cachedCreateTime = GameHost.GameDB.CreatorTime;
	}

	public void SetOverClockCreateTime()
	{
		cachedCreateTime = GameHost.GameDB.OverClockCreateTime;
	}

	private IEnumerator CreatorUpdate()
	{
		// Because the timer starts full, the first wait is skipped and a stack is granted on the
		// first pass if the count is below max.
		float timer = cachedCreateTime;
		SetUISliderValue(Gauge, timer / cachedCreateTime);

		while (true)
		{
			// cachedCreateTime is reread on every check, so ReloadCreateTimeInfo or
			// SetOverClockCreateTime also changes the wait in progress. The gauge shows timer
			// divided by it: 2.5 of 10 seconds gives 0.25.
			while (timer < cachedCreateTime)
			{
				yield return null;

				timer += Time.unscaledDeltaTime;
				float proceed = timer / cachedCreateTime;
				SetUISliderValue(Gauge, proceed);
				// The timer does not advance while App reports a pause.
				while (App.Instance.IsPaused)
				{
					yield return null;
				}
			}

			if (timer >= cachedCreateTime)
			{
				if (UserProperty.CreatorStack.Value < cachedMaxStack)
				{
					UserProperty.AddBeastStack(1);
					timer = 0f;
					ReloadBeastStackCountUI();
				}
			}

			// While the stack is full the timer is held at zero. With a create time of 10 and a
			// max of 3, nothing builds up at 3 stacks, and spending one starts a fresh 10-second
			// wait.
			while (UserProperty.CreatorStack.Value >= cachedMaxStack)
			{
				yield return null;
				timer = 0f;
			}
			while (App.Instance.IsPaused)
			{
				yield return null;
			}

			SetUISliderValue(Gauge, 0f);
			yield return null;
		}
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		// On resume, stacks earned while the app was in the background are added through
		// UserProperty and the count text is refreshed.
		if(pauseStatus == false)
		{
			UserProperty.AddBeastStackForSleepTime();
			SetUITextValue(StackCount, UserProperty.CreatorStack.Value);
		}
	}

	// BeastStackUI
	private void ReloadBeastStackCountUI()
	{
		SetUITextValue(StackCount, UserProperty.CreatorStack.Value);
	}

	// Unity UI - Text Value Setter
	private void SetUITextValue(Text _target, System.Int32 _value)
	{
		_target.text = _value.ToString();
	}

	// Unity UI - Slider Value Setter
	private void SetUISliderValue(Slider _target, float _value)
	{
		_target.value = _value;
	}

	void OnDrawGizmos()
	{
		// Draws the Radius sphere shifted by PositionCorrectY, the same values used for the drag
		// limits.
		Vector3 drawPos = transform.position;
		drawPos.y = drawPos.y + this.PositionCorrectY;
		Gizmos.DrawWireSphere(drawPos, Radius);
	}
}
