/*
 * Base behaviour for battle units: it keeps a table of states keyed by ePawnState, runs the
 * current state's Doing from Update and broadcasts every state change. Initialize gathers the
 * child sprite renderers, the collider and the shadow, and spawns a health gauge. Initialize must
 * run before the position members are used, and StateList needs an entry for every state that gets
 * selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class Pawn : MonoBehaviour
{
	public Dictionary<ePawnState, FSMState> StateList = new Dictionary<ePawnState, FSMState>();
	public Broadcaster<ePawnState> OnChangeState
	{
		get { return onChangeStageMIC.Broadcaster; }
	}
	private Broadcaster<ePawnState>.MIC onChangeStageMIC = new Broadcaster<ePawnState>.MIC();
	public Broadcaster<ePawnState> OnFinishAnimeState
	{
		get { return onFinishAnimeMIC.Broadcaster; }
	}
	private Broadcaster<ePawnState>.MIC onFinishAnimeMIC = new Broadcaster<ePawnState>.MIC();
	public Animator Animator { get; set; }
	private Transform bottomShadow;
	private const float backShadowDist = -0.05f;
	protected float stateDuration = 0.45f;
	public float StateDuration { get { return stateDuration; } set { stateDuration = value; } }
	private List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
	private Vector3 bottomPosAdjust = Vector3.zero;
	/// <summary>
	/// Adds the collider offset captured in Initialize, not a live value.
	/// </summary>
	public Vector3 PosWithOffset { get { return transform.position + colliderOffset; } }
	public List<SpriteRenderer> SpriteRenderers { get { return spriteRenderers; } }
	public Vector3 BottomPos
	{
		get
		{
			// The offset to the BottomShadow child is computed on first use and cached, with z
			// cleared. Example: pawn at (5,3,0) and shadow at (5,1,0) give an adjustment of
			// (0,2,0) and a BottomPos of (5,1,0). A zero offset counts as not yet computed, so it
			// is recomputed on each call.
			if (Vector3.zero == bottomPosAdjust)
			{
				bottomPosAdjust = transform.position - bottomShadow.transform.position;
				bottomPosAdjust.z = 0;
			}

			return (transform.position - bottomPosAdjust);
		}
	}
	protected Dictionary<SpriteRenderer, SpriteRenderer> ShadowDic = new Dictionary<SpriteRenderer, SpriteRenderer>();
	private ePawnState currentState;
	public ePawnState CurrentState { get { return currentState; } }
	protected eScene currentScene;
	protected Vector3 faceDir;
	public Vector3 FaceDir { get { return faceDir; } }
	public GaugeBar MainGauge { get; private set; }

	private Collider2D coll;
	public Collider2D Coll2D { get { return coll; } }
	private Vector3 colliderOffset;

	protected List<Action> cancelSubscribeList = new List<Action>();

	/// <summary>
	/// A no-op until a state is installed, so Update does nothing before then.
	/// </summary>
	Action stateDoing = () => { };

	public virtual void Initialize()
	{
		bottomShadow = transform.Find("BottomShadow");
		Animator = transform.GetComponentInChildren<Animator>();

		FindSpriteRenders(gameObject.transform);

		SetColl2D();

		InitializeMainGauge();

		// Initialize needs a Collider2D among the children, because its offset is read here.
		colliderOffset = coll.offset;
	}

	public void SetColl2D()
	{
		coll = transform.GetComponentInChildren<Collider2D>();
	}

	public void SetColl2D(Collider2D col)
	{
		coll = col;
	}

	/// <summary>
	/// GetComponentsInChildren already returns every descendant, and a child without a renderer is
	/// searched again recursively, so a renderer can be met more than once; the Contains check
	/// keeps the list free of duplicates.
	/// </summary>
	public void FindSpriteRenders(Transform target)
	{
		Transform[] transforms = target.GetComponentsInChildren<Transform>(true);

		for (int i = 0; i < transforms.Length; i++)
		{
			if (target == transforms[i])
			{
				continue;
			}

			SpriteRenderer spriteRenderer = transforms[i].GetComponent<SpriteRenderer>();

			if (null != spriteRenderer)
			{
				if (false == spriteRenderers.Contains(spriteRenderer))
				{
					spriteRenderers.Add(spriteRenderer);
				}
			}
			else
			{
				FindSpriteRenders(transforms[i]);
			}
		}
	}

	/// <summary>
	/// Returns the first T on any descendant of target, inactive ones included, or null when none
	/// exists; target itself is skipped.
	/// </summary>
	public static T FindComponent<T>(Transform target) where T : MonoBehaviour
	{
		Transform[] transforms = target.GetComponentsInChildren<Transform>(true);

		for (int i = 0; i < transforms.Length; i++)
		{
			if (target == transforms[i])
			{
				continue;
			}

			T component = transforms[i].GetComponent<T>();

			if (component)
			{
				return component;
			}
			else
			{
				T found = FindComponent<T>(transforms[i]);
				if (found)
				{
					return found;
				}
			}
		}

		return null;
	}

	public virtual void SetSpriteColor(Color _color)
	{
		for (int i = 0; i < SpriteRenderers.Count; i++)
		{
			// Accessing .material gives each renderer its own material instance before the colour
			// is set.
			SpriteRenderers[i].material.SetColor("_IlluminCol", _color);
		}
	}

	public void InitializeMainGauge()
	{
		GaugeBar gaugeBarPrefab = App.Instance.FXElements.GaugeBar;
		GaugeBar spawned = Instantiate(gaugeBarPrefab);
		spawned.transform.SetParent(transform);
		spawned.transform.localPosition = Vector3.zero;
		spawned.transform.localScale = Vector3.one * GameHost.BattleBeastScaler.GAUGE_DEFAULT_SCALE;
		MainGauge = spawned.GetComponent<GaugeBar>();
		MainGauge.Value = 1f;
	}

	private void Update()
	{
		stateDoing();
	}

	public void InitializeState(ePawnState state)
	{
		// Unlike SetCurrentState, no Exit is called, so use this only for the first state.
		currentState = state;
		StateList[currentState].Enter();
		onChangeStageMIC.Say(currentState);
		stateDoing = StateList[currentState].Doing;
	}

	public void SetCurrentState(ePawnState state, bool forced = false)
	{
		// SetCurrentState leaves Battle_Death only when forced.
		if (false == forced)
		{
			if (currentState == ePawnState.Battle_Death)
			{
				return;
			}
		}

		// Exit, then Enter, then listeners run in that order. The last two lines reread
		// currentState, so a state that switches again from its Enter still ends with the newest
		// state's Doing, though listeners hear that state twice.
		StateList[currentState].Exit();
		currentState = state;
		StateList[currentState].Enter();
		onChangeStageMIC.Say(currentState);
		stateDoing = StateList[currentState].Doing;
	}

	/// <summary>
	/// Every canceler registered here runs in OnDestroy.
	/// </summary>
	public void RegistSubscribeCanceler(Action canceler)
	{
		cancelSubscribeList.Add(canceler);
	}

	public virtual void SetFaceDir(Vector3 _faceDir)
	{
		faceDir = _faceDir;
	}

	public virtual void OnFinishAniState(ePawnState _state)
	{
		onFinishAnimeMIC.Say(_state);
	}

	public Action SetFreeze()
	{
		// Scales the speed to almost zero and returns an undo that scales it back, e.g. 1 becomes
		// 0.00001 and then 1 again. A pawn that died in the meantime stays frozen.
		Animator.speed *= 0.00001f;
		return () =>
		{
			if (currentState != ePawnState.Battle_Death)
			{
				Animator.speed *= 100000;
			}
		};
	}

	/// <summary>
	/// Turns the pawn into a UI icon: removes its physics components, puts it on the UI sorting
	/// layer one order up (three with addSortOrder) and plays Idle.
	/// </summary>
	public virtual void SetIconMode(bool addSortOrder)
	{
		Initialize();
		gameObject.SetActive(true);
		Destroy(GetComponent<CircleCollider2D>());
		Destroy(GetComponent<Rigidbody2D>());
		GetComponent<SortingGroup>().sortingLayerName = "UI";
		GetComponent<SortingGroup>().sortingOrder++;
		if (addSortOrder)
		{
			GetComponent<SortingGroup>().sortingOrder += 2;
		}
		// Replaces the child Animator found by Initialize with the one on the root object.
		Animator = gameObject.GetComponent<Animator>();
		Animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
		SetFaceDir(new Vector3(1, -1, 0).normalized);
		Animator.Play("Idle");
	}

	protected void SetActiveMainGaugeBar(bool isActive)
	{
		MainGauge.gameObject.SetActive(isActive);
	}

	void OnDestroy()
	{
		foreach (var c in cancelSubscribeList)
		{
			c();
		}
	}
}
