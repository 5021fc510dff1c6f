using UnityEngine;

public class Wreck : Pawn
{
	public WreckStatus Stat { get; set; }

	public Broadcaster<ScorePeriod>.MIC OnBehaviorScoreMic = new Broadcaster<ScorePeriod>.MIC();

	public Broadcaster<ScorePeriod> OnBehaviorScoreBroadcaster
	{
		get { return OnBehaviorScoreMic.Broadcaster; }
	}

	public PawnDamagedFX DamagedFX { get; private set; }

	public WreckCrumble WreckCrumble { get; private set; }

	public Transform PivotTrans { get; protected set; }

	public GameObject DebrisObj { get; protected set; }

	private const long BOLLARD_BASE_ID = 2200000;
	public bool IsBollard
	{
		get
		{
			if (BOLLARD_BASE_ID < Stat.ID && Stat.ID < BOLLARD_BASE_ID + 100000)
			{
				return true;
			}

			return false;
		}
	}

	public Vector2 TopCenter
	{
		get
		{
			Vector2 topCenter = transform.position;
			topCenter.y += Coll2D.offset.y;
			return topCenter;
		}
	}

	public bool AreYouBoss
	{
		get
		{
			return (Stat.ID > 4100000);
		}
	}

	public bool AreYouRockType { get; private set; }

	void OnDestroy()
	{
		StopAllCoroutines();
	}

	public void InitizlieWholeInfo(WreckStatus wreckStatus)
	{
		Initialize();
		InitializeFSMStates();

		InitializeState(ePawnState.Battle_Spawn);
		InitializeWreckInfo(wreckStatus);

		var pivotMarker = gameObject.GetComponentInChildren<PivotMarker>();
		var debrisMarker = gameObject.GetComponentInChildren<DebrisMarker>();

		PivotTrans = pivotMarker.transform;
		DebrisObj = debrisMarker.gameObject;
		DebrisObj.SetActive(false);

		var rockTypeWreckIDs = IDFinder.FindRockTypeWreckIDs();
		AreYouRockType = rockTypeWreckIDs.Contains(Stat.ID);
	}

	public override void Initialize()
	{
		base.Initialize();
		MainGauge.transform.position = TopCenter + new Vector2(0, 1.25f);
		MainGauge.transform.localScale = Vector3.one * 0.25f;
		MainGauge.GaugeColor = Color.red;
	}

	public virtual void InitializeFSMStates()
	{
		StateList.Add(ePawnState.Battle_Spawn, new WreckStateBattle_Spawn(this));
		StateList.Add(ePawnState.Battle_Idle, new WreckStateBattle_Idle(this));
		StateList.Add(ePawnState.Battle_Destroying, new WreckStateBattle_Destroying(this));
		StateList.Add(ePawnState.Battle_Death, new WreckStateBattle_Death(this));
	}

	public virtual void InitializeWreckInfo(WreckStatus stat)
	{
		Stat = stat;
		stat.HP = stat.MaxHP;
	}

	public void SetPositionAndScale(Vector3 wreckPos)
	{
		transform.localPosition = wreckPos;
		transform.localScale = Vector3.one * 10f;
	}

	public void ReceiveDamage(float damage)
	{
		if (Stat.HP > damage)
		{
			Stat.HP -= damage;
			MainGauge.Value = Stat.HPRate;
			SayWreckDestroyToCamera(0, eBehaviorState.ToMove_WreckDamage);
			Animator.SetTrigger("Damaged");
		}
		else
		{
			Stat.HP = 0;
			MainGauge.Value = 0;

			if (ePawnState.Battle_Destroying != CurrentState && ePawnState.Battle_Death != CurrentState)
			{
				SayWreckDestroyToCamera(0, eBehaviorState.ToMove_WreckDestroy);
				SetCurrentState(ePawnState.Battle_Destroying);
			}
		}
	}

	public void SetAnimatorByDeath(bool isInactiveGauge = true)
	{
		Animator.SetBool("Death", true);

		if (isInactiveGauge)
		{
			MainGauge.gameObject.SetActive(false);
		}
	}

	private void SayWreckDestroyToCamera(float offsetX, eBehaviorState behavior)
	{
		Vector3 pos = transform.position;
		pos.x += offsetX;

		var move = GameHost.BehaviorScore.CameraMoveScorePeriods[behavior] as ScorePeriod;
		move.Position = pos;
		this.OnBehaviorScoreMic.Say(move);

		var zoom = GameHost.BehaviorScore.ZoomInOutScorePeriods[eBehaviorState.ToZoom_Attack] as ScorePeriod;
		this.OnBehaviorScoreMic.Say(zoom);
	}

	public bool IsWreckAlive()
	{
		if (ePawnState.Battle_Death != CurrentState)
		{
			return true;
		}

		return false;
	}

	public float CalculateDamageFromDefensive(float damageAmount)
	{
		float enemyDefensive = Stat.Def;
		float calculatedDamageAmount = damageAmount / enemyDefensive;
		return calculatedDamageAmount;
	}

	public float GetHitPosOffsetX(Vector3 hitPos)
	{
		float yDelta = hitPos.y - transform.position.y;
		float valueForCalcOffset = 0.4f;

		if (IsBollard)
		{
			valueForCalcOffset = 0.2f;
		}

		if (yDelta > 5f)
		{
			valueForCalcOffset *= 6f;
		}
		else if (yDelta > 4f)
		{
			valueForCalcOffset *= 5f;
		}
		else if (yDelta > 4f)
		{
			valueForCalcOffset *= 4f;
		}
		else if (yDelta > 3f)
		{
			valueForCalcOffset *= 3f;
		}
		else if (yDelta > 2f)
		{
			valueForCalcOffset *= 2f;
		}

		return valueForCalcOffset;
	}

	void OnDrawGizmos()
	{
#if UNITY_EDITOR
		if (App.Instance.DevCustom.IsDrawingHitPoint)
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawSphere(TopCenter + new Vector2(3f, -2f), 1.5f);
			Gizmos.DrawSphere(TopCenter + new Vector2(3f, -2.5f), 1.5f);
			Gizmos.DrawSphere(TopCenter + new Vector2(3f, -3f), 1.5f);
		}
#endif
	}
}
