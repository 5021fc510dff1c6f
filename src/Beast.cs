/*
 * Drives one battle creature: it sets itself up from its stats and database records, then moves,
 * attacks, heals and takes damage while its state machine switches between the battle states it
 * registers. InitializeWholeInfo must run first, because later calls read Stat, PlayStat, Skill,
 * MainGauge and ProjectilePool. Stamina changes flow into the main gauge through SetStaminaGauge.
 * Movement and camera-related moves are reported to listeners as ScorePeriod values through
 * OnBehaviorScoreMic. One-shot callbacks (OnStageChange, OnShootSkill, OnSkillAnimationFinish) are
 * reset to empty lambdas after they fire. Blink and mouth motions run as self-rescheduling Invoke
 * chains.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Beast : Pawn
{
	public BeastStatus Stat { get; set; }
	public BeastData SelfData;
	public BeastPlayStatus PlayStat { get; set; }
	public BeastSkill Skill { get; private set; }

	public Wreck    TargetWreck  { get; set; }
	public bool     IsFullStamina { get;set; }

	public ProjectilePool ProjectilePool { get; private set; }

	public bool AutoFaceMotion { get; set; }
	public int MoveBehaviorScore { get; set; }

	/// <summary>
	/// Listeners subscribe here; UpdateBehaviorScore and MoveScoreSay push periods through the mic
	/// that owns this broadcaster.
	/// </summary>
	public Broadcaster<ScorePeriod> OnBehaviorScoreBroadcaster { get { return OnBehaviorScoreMic.Broadcaster; } }

	public bool IsRoleByFly         { get { return ( Stat.Role == eBeastRole.Fly ); } }
	public bool IsRoleByFlyOrLong   { get { return ( Stat.Role == eBeastRole.Fly || Stat.Role == eBeastRole.Long ); } }


	private Transform   shadowTransform = null;

	/// <summary>
	/// Projects the x position onto the facing direction and adds the attack range. Facing right at
	/// x = 3 with range 2.5 gives 5.5.
	/// </summary>
	public float AttackRangeWithPos
	{
		get
		{
			float value = transform.position.x * FaceDir.x + PlayStat.AttackRange;
			return value;
		}
	}

	/// <summary>
	/// Random point up to 2 units left or right of the root and 0 to 5 units above it.
	/// </summary>
	public Vector2 RandomHitPos
	{
		get
		{
			Vector2 root = transform.position;
			Vector2 pos = root;
			pos.x += UnityEngine.Random.Range( -2f, 2f );
			pos.y += UnityEngine.Random.Range( 0f, 5f );
			return pos;
		}
	}

	public bool hasCriticalChance { get { return ( Stat.CriChance > UnityEngine.Random.value ); } }
	public Vector3 OriginScale { get; private set; }
	
	public Broadcaster<ScorePeriod>.MIC OnBehaviorScoreMic = new Broadcaster<ScorePeriod>.MIC();

	public System.Action OnStageChange = () => {};
	private bool isDrawGizmos = true;

	public bool IsHoldMoving { get; set; }

	/// <summary>
	/// Attack cycles through these trigger names in order.
	/// </summary>
	private string[] attackAnimNames = new string[] { "Attack_1", "Attack_2" };

	#region Initialize
	/// <summary>
	/// Order matters: Stat must be set before Initialize, which reads Stat.ID and Role for scale
	/// and gauge. PlayStat is created in InitializeBeastData before initializeNormalProjectileType
	/// writes to it.
	/// </summary>
	public void InitializeWholeInfo( BeastData _beastData, BeastStatus _beastStatus, ePawnState initState )
	{
		Stat = _beastStatus;

		Initialize();

		InitializeBeastData( _beastData );
		InitializeBeastSkill();
		InitializeBattleFSMStates();
		InitializeState( initState );

		InitializeBeastProjectilePool();
		initializeNormalProjectileType();
	}

	public override void Initialize()
	{
		base.Initialize();

		InitializeBeastScale();

		initializeGauge();
		initializeOutLine();

		// Applies the current time-of-day add colour so the sprite matches the scene tint.
		Color color = GameHost.Bind.Battle.TimeColorChanger.GetCurrentPawnAddColor( 1 );
		SetSpriteColor( color );
		SetFaceDir( Vector3.right );

		// setting for the beast shadow.
		setShadowMarker();
	}

	public void InitializeBeastData( BeastData beastData ) 
	{
		SelfData = beastData;
		// Every call replaces the play status, so range, lane and projectile type must be set
		// again afterwards.
		PlayStat = new BeastPlayStatus();

		if( MainGauge != null )
		{
			SetStaminaGauge();
		}
	}

	public void InitializeBeastSkill()
	{
		BeastSkillAttr skillAttr = GameHost.GameDB.GetSkillAttrByBeastID( Stat.ID );
		List<SkillTrySpotInfo> trySpots = GameHost.SkillTrySpotGenerator.SkillTrySpotInfos;
		Skill = new BeastSkill( skillAttr, trySpots );
	}

	public void InitializeBattleFSMStates()
	{
		StateList.Add( ePawnState.Battle_Spawn,         new BeastStateBattle_Spawn( this )       );
		StateList.Add( ePawnState.Battle_Idle,          new BeastStateBattle_Idle( this )        );
		StateList.Add( ePawnState.Battle_Move,          new BeastStateBattle_Move( this )        );
		StateList.Add( ePawnState.Battle_Skill,         new BeastStateBattle_Skill( this )       );
		StateList.Add( ePawnState.Battle_Attack,        new BeastStateBattle_Attack( this )      );
		StateList.Add( ePawnState.Battle_AfterAttack,   new BeastStateBattle_AfterAttack( this ) );
		StateList.Add( ePawnState.Battle_Escape,        new BeastStateBattle_Escape( this )      );
	}

	public void InitializeBeastProjectilePool()
	{
		var poolTransform = GameHost.Bind.Battle.BeastsProjectilePool;
		// The pool hangs under a shared battle transform rather than under this object, which is
		// why OnDestroy destroys it explicitly.
		ProjectilePool = ProjectilePool.CreatePoolByBeastID( Stat.ID, "BeastProjectilePool", poolTransform, 3, 1 );
	}

	private void initializeOutLine()
	{
		// Adds a new outline component on each call.
		PawnOutline outline = gameObject.AddComponent<PawnOutline>();
		outline.OutColor = Color.white;
		outline.Width = 1.03f;
		outline.AdjustOutline = new Vector3( 0f, 0.06f, 0f );
		outline.Initialize();
	}

	private void initializeGauge()
	{
		MainGauge.transform.localPosition += new Vector3( 0f, -0.04f ,0f );
		MainGauge.transform.localScale = GameHost.BattleBeastScaler.FindBeastGaugeScale( Stat.ID, Stat.Role );
		MainGauge.GaugeColor = Color.yellow;
	}
	public void InitializeBeastScale()
	{
		OriginScale = GameHost.BattleBeastScaler.FindBeastScale( Stat.ID, Stat.Role );
		transform.localScale = OriginScale;
	}

	public void initializeNormalProjectileType()
	{
		eBeastNormalProjectileType projectileType = GameHost.ProjectileResFactory.getNormalProjectileTypeByBeastID( Stat.ID );
		PlayStat.NormalProjectileType = projectileType;
	}
	#endregion

	/// <summary>
	/// A flying beast is raised 6 units and its shadow is moved down by the same amount so it stays
	/// at lane height. This needs a ShadowMarker child found by setShadowMarker; otherwise
	/// shadowTransform is null.
	/// </summary>
	public void SetPositionByLane( Vector3 spawnPos )
	{
		if( Stat.Role == eBeastRole.Fly )
		{
			var flyShadowOffsetY = 6f;
			spawnPos.y += flyShadowOffsetY;
			setShadowPosition( flyShadowOffsetY * -1f );
		}

		transform.position = spawnPos;
	}

	public void SetPlayStatusByLane( LaneInfo laneInfo )
	{
		PlayStat.CurStageLaneIndex = laneInfo.LaneNumber;

		float rawRange;
		switch( Stat.Role )
		{
		case eBeastRole.Tank:   rawRange = 2;     break;
		case eBeastRole.Close:  rawRange = 2.5f;  break;
		case eBeastRole.Fly:    rawRange = 16;    break;
		case eBeastRole.Long:   rawRange = 20;    break;
		default:                rawRange = 1;     break;
		}

		// Jitters the base range by up to ±15%. For Close (2.5) with a random value of 0.75, the
		// change is 0.25 * 2 * 2.5 * 0.15 = 0.1875, giving 2.6875. Lane 2 then adds 1.2, for
		// 3.8875.
		rawRange += ( UnityEngine.Random.value - 0.5f ) * 2f * rawRange * 0.15f;
		PlayStat.AttackRange = rawRange + (laneInfo.LaneNumber * 0.6f);
	}


	
	/// <summary>
	/// Pushes back all pooled projectiles, releases held movement, and runs the one-shot
	/// OnStageChange before clearing it, so it fires once per subscription.
	/// </summary>
	public void ListenToStageChangeEvent()
	{
		ProjectilePool.gameObject.SendMessage( "ForcePushWholeProjectile" );

		IsHoldMoving  = false;
		PlayStat.IsStandBy = true;
		Skill.ProjectileAttr = null;
		OnStageChange();
		OnStageChange = () => {};

		Skill.TrySpots = GameHost.SkillTrySpotGenerator.SkillTrySpotInfos;
		var fxs = gameObject.GetComponentsInChildren<FXCircleMarker>();
		if (fxs != null)
		{
			for (int i = 0; i < fxs.Length; i++)
			{
				// Deactivating first hides the markers at once, because Unity's Destroy only takes
				// effect at the end of the frame.
				fxs[i].gameObject.SetActive(false);
				Destroy( fxs[i].gameObject );
			}
		}
	}

	public void RecoveryStaminaByStageChange()
	{
		// SetStaminaGauge then recomputes the gauge value from SelfData and the database maximum,
		// so that value is what ends up shown.
		Stat.Stamina += GameHost.GameDB.GetBeastBattleRecovery( SelfData.ID );
		MainGauge.Value = Stat.StaminaRate;
		SetStaminaGauge();
	}

	/// <summary>
	/// Shows the gauge while below full and fades it at full. At or above full it also clamps
	/// SelfData.Stamina to the database maximum and sets IsFullStamina.
	/// </summary>
	public void SetStaminaGauge()
	{
		float maxHp = GameHost.GameDB.GetBeastMaxStamina( SelfData.ID );
		float hpRate = ( SelfData.Stamina / maxHp );

		MainGauge.Value = hpRate;
		if( hpRate < 1.0f )
		{
			MainGauge.SetActiveAlpha();
			IsFullStamina = false;
		}
		else
		{
			MainGauge.SetDeactiveAlpha();
			IsFullStamina = true;
			SelfData.Stamina = maxHp;
		}
	}

	public void SetEnterMoveState()
	{
		Animator.SetBool( "IsMove", true );

		Stat.SetMoveSpeedCondition();

		SetFaceDir( Vector3.right );
		OnStepDepart();
		// Restarts only the blink chain; any pending mouth invoke keeps running.
		SetEnableAutoFaceMotion(true, false);
	}


	public void UpdateBehaviorScore( eCameraActType actType, eBehaviorState state, Vector3 targetPos )
	{
		Dictionary<eBehaviorState, ScorePeriod> targetPeriodDic = null;
		if( actType == eCameraActType.Move )
		{
			targetPeriodDic = GameHost.BehaviorScore.CameraMoveScorePeriods;
		}
		else
		{
			targetPeriodDic = GameHost.BehaviorScore.ZoomInOutScorePeriods;
		}

		// The dictionary indexer throws if the state has no entry.
		var targetPeriod = targetPeriodDic[state];
		targetPeriod.Position = targetPos;

		OnBehaviorScoreMic.Say( targetPeriod );
	}

	public void SetAnimatorBySkill()
	{
		Animator.SetBool( "IsMove", false );
		Animator.SetTrigger( "Skill_A" );

		playEyeTwinkleBySkillStartSFX();
	}

	private void playEyeTwinkleBySkillStartSFX()
	{
		var fileName = "Battle_Beast_Skill_Start";
		GameHost.PlaySFX( eSFX_Priority.High, fileName );
	}

	public void SetAnimatorByEscapeStart()
	{
		Animator.SetBool( "IsMove", true );
		Animator.Play("Beast_Walk");
	}

	public void SetAnimationSpeed()
	{
		GameHost.GameDB.SetGameSpeedBuff( false );
	}


	private Vector3 gaugeOriginScale;
	/// <summary>
	/// Scales all three axes uniformly from OriginScale.x. For example, an x of 1 with a ratio of
	/// 0.2 becomes 1.2.
	/// </summary>
	public void ScaleUpByOffensePowerUpSkill()
	{
		Vector3 currentScale = OriginScale;
		gaugeOriginScale = MainGauge.transform.localScale;

		var scaleAmount = currentScale.x + currentScale.x * PlayStat.SKILL_SCALE_UP_RATIO;
		transform.localScale = new Vector3( scaleAmount, scaleAmount, scaleAmount );
		MainGauge.transform.localScale = gaugeOriginScale;
	}

	/// <summary>
	/// Expects ScaleUpByOffensePowerUpSkill to have run first; until then gaugeOriginScale is
	/// Vector3.zero.
	/// </summary>
	public void BackOriginScaleToBeast()
	{
		transform.localScale = OriginScale;
		MainGauge.transform.localScale = gaugeOriginScale;
	}

	private void OnDestroy()
	{
		if( ProjectilePool != null )
		{
			Destroy( ProjectilePool.gameObject );
		}

		// Stops the pending blink and mouth invoke chains.
		CancelInvoke();
	}

	private void OnDrawGizmos()
	{
		if( isDrawGizmos == false ){ return;}
		if( PlayStat == null ){ return; }		
	}

	private int curAttackAnimIndex;

	/// <summary>
	/// Normal walking also reports a move score; RushMove moves without reporting.
	/// </summary>
	public void Move()
	{
		Move( Stat.MoveSpeed );
		MoveScoreSay();
	}

	public void RushMove( float moveSpeed )
	{
		Move( moveSpeed );
	}

	/// <summary>
	/// Moves along +x only, by deltaTime × speed (for example 0.02 s × 3 = 0.06 units). The step is
	/// skipped while a foot is planted (IsHoldMoving).
	/// </summary>
	public void Move( float moveSpeed )
	{
		if( IsHoldMoving ) { return; }
		Vector3 temp = transform.position;
		float addValue = UnityEngine.Time.deltaTime * moveSpeed;
		temp.x += Vector3.right.x * addValue;

		transform.position = temp;
	}

	/// <summary>
	/// Reports only once x is past 0, placing the camera-move target 8 units ahead of the beast
	/// with MoveBehaviorScore as its score.
	/// </summary>
	public void MoveScoreSay()
	{
		Vector3 movePosition = transform.position;

		if( movePosition.x <= 0f )
		{
			return;
		}

		BehaviorScore behaviorScore = GameHost.BehaviorScore;

		ScorePeriod period = behaviorScore.CameraMoveScorePeriods[eBehaviorState.ToMove_Move];

		float MOVE_UP_DISTANCE = 8f;
		movePosition.x += MOVE_UP_DISTANCE;

		period.Score = MoveBehaviorScore;
		period.Position = movePosition;

		OnBehaviorScoreMic.Say( period );
	}

	/// <summary>
	/// healValPer is a fraction of max stamina: with a max of 200, 0.25 heals 50, capped at the
	/// max.
	/// </summary>
	public void Heal( float healValPer )
	{
		float healVal = Stat.MaxStamina * healValPer;
		Stat.Stamina += healVal;
		if (Stat.Stamina > Stat.MaxStamina)
		{
			Stat.Stamina = Stat.MaxStamina;
		}
		SetStaminaGauge();
	}

	public void HealByAddStamina( float healAmount )
	{
		Stat.Stamina += healAmount;
		if (Stat.Stamina > Stat.MaxStamina)
		{
			Stat.Stamina = Stat.MaxStamina;
		}
		SetStaminaGauge();
	}

	#region Attack

	public void Attack()
	{
		Animator.SetBool( "IsMove", false );

		// With the attack-speed skill active, animator speed becomes Constant − 1 (for example 2.5
		// gives 1.5). Nothing in this method resets it.
		if( Skill.IsSkillOn && Skill.Attribute.SkillType == eSkillType.AttackSpeedUp )
		{
			Animator.speed = Skill.Attribute.Constant - 1f;
		}

		// The index is wrapped before use and advanced after it, so triggers alternate Attack_1,
		// Attack_2, Attack_1, and so on.
		curAttackAnimIndex = curAttackAnimIndex % attackAnimNames.Length;
		Animator.SetTrigger( attackAnimNames[curAttackAnimIndex++] );
	}

	public System.Action<Vector3> OnShootSkill = (Vector3 contactPos) => { return ; };

	public virtual void OnAttackA( Vector3 contactPos )
	{
		HitTarget( contactPos );
	}

	public virtual void OnAttackB( Vector3 contactPos )
	{
		HitTarget( contactPos );
	}

	/// <summary>
	/// Without a target, skips the projectile and goes straight to AfterAttack. Otherwise it fires
	/// a projectile aimed at the target's x at the y of lane 0.
	/// </summary>
	public void HitTarget( Vector2 contactPos )
	{
		if( TargetWreck == null )
		{
			SetCurrentState( ePawnState.Battle_AfterAttack );
			return;
		}

		// setup the projectile
		ProjectileAttr attr = GameHost.GameDB.GetProjectileAttrByBeastID( Stat.ID );
		if( TargetWreck == null )
		{
			attr.TargetPosition = transform.position;
			attr.TargetPosition.x += attr.MoveDist;
			attr.TargetPosition.y = GameHost.BattleLaneHandler[ 0 ].y;
		}
		else
		{
			attr.TargetPosition = TargetWreck.transform.position;
			attr.TargetPosition.y = GameHost.BattleLaneHandler[ 0 ].y;
		}

		attr.Owner = this.gameObject;

		// Against a target already in Battle_Death, the projectile is still fired, but power,
		// critical ratio and reward chance are left as the database returned them.
		if( TargetWreck.CurrentState != ePawnState.Battle_Death )
		{
			bool isCriticalAttack = UnityEngine.Random.value <= Stat.CriChance;
			attr.AffectAmount = GetAttackPower();
			// −1 marks a non-critical hit for the projectile.
			attr.CriRatio     = isCriticalAttack ? Stat.CriRate : -1;
			attr.RewardChance = RewardChance.CreateRewardChance( Stat ); 
		}

		playAttackProjectile( attr, contactPos );
		GameHost.BeastSound.PlayAttackSFX( Stat.ID );

		// A beast that has started escaping keeps its Escape state.
		if( CurrentState != ePawnState.Battle_Escape )
		{
			SetCurrentState( ePawnState.Battle_AfterAttack );
		}
	}

	private void playAttackProjectile( ProjectileAttr attr, Vector3 spawnPos )
	{
		ProjectilePool.PopObj( spawnPos, ProjectilePool.ProjectileRes, attr );
	}

	public float GetAttackPower()
	{
		var attackValue = Stat.Power;

		float attackPowerRatio = 1.0f;

		if( Skill.Attribute.SkillType == eSkillType.OffensePowerUp && Skill.IsSkillOn == true )
		{
			attackPowerRatio = Skill.Attribute.Constant;
		}

		// The whole-party buff gives every beast the value of the beast that fired it.
		if( GameHost.BattleBuffInfos.IsOnOffensePowerUpWhole )
		{
			attackPowerRatio = GameHost.BattleBuffInfos.OffensePowerUpWholeConstant;
		}
		attackValue *= attackPowerRatio;

		return attackValue;
	}

	/// <summary>
	/// Planting a foot holds movement until OnStepDepart clears IsHoldMoving. It also bursts nearby
	/// troops and props within 4 units.
	/// </summary>
	public virtual void OnStepLand(float footPosX)
	{
		IsHoldMoving = true;
		BurstAroundTroopAndProb (footPosX, burstRangeX:4f );
		GameHost.BeastSound.PlayFootStepSFX( SelfData.ID );
	}

	public void OnStepLandForce()
	{
		BurstAroundTroopAndProb( transform.position.x, burstRangeX: 14f, isWithoutMargin: true );
	}

	/// <summary>
	/// Builds an x range centred on the foot with a 6-unit left margin, or none when
	/// isWithoutMargin is set. Long-role beasts always use a width of 2. Flying beasts affect the
	/// fly area; other beasts limit troop bursts to the legendary-or-boss flag.
	/// </summary>
	private void BurstAroundTroopAndProb( float footPosX, float burstRangeX, bool isWithoutMargin = false )
	{
		var data = GameHost.GameDB.BeastDic[Stat.ID];

		Margin burstRangeMargin = new Margin( 0f, 0f );
		burstRangeMargin.left = 6f;
		if( isWithoutMargin )
		{
			burstRangeMargin.left = 0f;
		}

		if( Stat.Role == eBeastRole.Long )
		{
			burstRangeX = 2f;
		}

		var rangeX = RangeCreator.GetRangeX(eRangePivot.Center, footPosX, burstRangeX, burstRangeMargin);
		bool isOnFlyArea = ( data.Role == eBeastRole.Fly ? true : false );
		bool justOnLegendaryOrBoss = !isOnFlyArea;
		GameHost.BurstProbInRange( rangeX, isOnFlyArea, true );
		GameHost.BurstTroopInRange(rangeX, justOnLegendaryOrBoss, isOnFlyArea, true);
	}

	public virtual void OnWingFlap()
	{
		GameHost.BeastSound.PlayFootStepSFX( SelfData.ID );
	}

	public virtual void OnStepDepart()
	{
		IsHoldMoving = false;
	}

	public System.Action OnSkillAnimationFinish = () => { };
	/// <summary>
	/// The callback is skipped while escaping but cleared either way, so it never carries over to a
	/// later skill.
	/// </summary>
	public void OnFinishSkillAnimation()
	{
		if( CurrentState != ePawnState.Battle_Escape )
		{
			OnSkillAnimationFinish();
		}
		OnSkillAnimationFinish = () => { };
	}

	/// <summary>
	/// Returns true while stamina stays above 0. For example, 10 stamina hit for 12 drops to 0,
	/// returns false and switches to Escape unless the beast is already escaping.
	/// </summary>
	public bool ReciveDamage( float damage )
	{
		bool result = false;
		Stat.Stamina -= damage;

		if( Stat.Stamina > 0f )
		{
			MainGauge.Value = Stat.StaminaRate;
			SetStaminaGauge();
			result = true;
		}
		else
		{
			Stat.Stamina = 0f;
			MainGauge.Value = 0f;
			SetStaminaGauge();
			result= false;
			if( CurrentState != ePawnState.Battle_Escape )
			{
				SetCurrentState( ePawnState.Battle_Escape );
			}
		}
		
		return result;
	}

	public virtual void OnActiveSkill( Vector3 contactPos )
	{
		// One-shot: the skill handler runs once, then is replaced with a no-op.
		OnShootSkill(contactPos);
		OnShootSkill = (Vector3 pos) => { return ; };
	}

	private void setShadowPosition( float offsetY )
	{
		Vector3 pos = shadowTransform.position;
		pos.y += offsetY;
		shadowTransform.position = pos;
	}
	private void setShadowMarker()
	{
		var shadowMarker = GetComponentInChildren<ShadowMarker>();
		if (shadowMarker != null)
		{
			shadowTransform = shadowMarker.transform;
		}
	}

	#endregion Attack

	public override void SetFaceDir( Vector3 _faceDir )
	{
		base.SetFaceDir( _faceDir );
		Animator.SetFloat( "HorizonVector", _faceDir.x );
	}
	/// <summary>
	/// A single flag applies to both blink and mouth; one-argument calls bind here rather than to
	/// the overload with defaults.
	/// </summary>
	public void SetEnableAutoFaceMotion( bool autoBlinkAndMouth )
	{
		SetEnableAutoFaceMotion( autoBlinkAndMouth, autoBlinkAndMouth );
	}
	public void SetEnableAutoFaceMotion( bool autoBlink = true, bool autoMouth = true)
	{
		AutoFaceMotion = true;
		// Weight 1 on animator layer 2 enables the face layer; SetDisableAutoFaceMotion sets it
		// back to 0.
		Animator.SetLayerWeight( 2, 1 );

		if ( autoBlink )
		{
			float blinkTime = 0.5f + UnityEngine.Random.value * 3f;
			// Cancelling first keeps repeated calls from starting parallel chains. The first blink
			// comes after 0.5 to 3.5 s.
			CancelInvoke("SetFaceBlink");
			Invoke("SetFaceBlink", blinkTime );
		}

		if ( autoMouth )
		{
			// The first mouth opening comes after 5 to 15 s.
			float mouthTime = 5.0f + UnityEngine.Random.value * 10f;
			CancelInvoke("SetFaceOpenMouth");
			Invoke("SetFaceOpenMouth", mouthTime );
		}
	}
	public void SetDisableAutoFaceMotion()
	{
		AutoFaceMotion = false;
		Animator.SetLayerWeight( 2, 0 );
	}


	/// <summary>
	/// Reschedules itself each time until AutoFaceMotion is false. While the object is inactive the
	/// chain keeps running but fires no trigger.
	/// </summary>
	public void SetFaceBlink()
	{
		if( AutoFaceMotion == false )
		{
			return;
		}
		if( gameObject.activeInHierarchy == true )
		{
			Animator.SetTrigger( "Blink" );
		}

		float blinkTime = 0.5f;
		blinkTime += UnityEngine.Random.value * 3;
		Invoke("SetFaceBlink", blinkTime );
	}

	/// <summary>
	/// Same self-rescheduling pattern as SetFaceBlink, with gaps of 5 to 15 s.
	/// </summary>
	public void SetFaceOpenMouth()
	{
		if( AutoFaceMotion == false )
		{
			return;
		}
		if( gameObject.activeInHierarchy == true )
		{
			Animator.SetTrigger( "OpenMouth" );
		}

		float mouthTime = 5;
		mouthTime += UnityEngine.Random.value * 10;
		Invoke("SetFaceOpenMouth", mouthTime );
	}
}
