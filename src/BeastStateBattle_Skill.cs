/// <summary>
/// Decides on entry whether a beast really uses its skill or falls back to moving or attacking;
/// otherwise it runs a skill pattern built once from the beast's skill type. Enter, Doing and Exit
/// forward to the pattern's EnterAction, DoingAction and ExitAction. IsSkillOn is set just before
/// EnterAction, so a skill that is already on is not started again on a later entry.
/// </summary>
public class BeastStateBattle_Skill : FSMState
{
	private BeastSkillPattern skillPattern;

	public BeastStateBattle_Skill(Beast beast)
	{
		// The pattern is created once, in the constructor, so the skill type read here stays fixed
		// for the life of this state object.
		skillPattern = createSkillFSMState(beast);
	}

	/// <summary>
	/// Chooses which of the two decision branches in Enter applies.
	/// </summary>
	private bool isMoveTypeEqualsSkillActTerms
	{
		get { return skillPattern.skillAttr.ActTermsType == eSkillActTermsType.Move; }
	}

	public override void Enter()
	{
		Beast skillOwner = skillPattern.owner;
		skillOwner.OnStepLandForce();

		// Move-type skills: an attackable wreck takes precedence and switches to Battle_Attack;
		// otherwise a skill level too low, a skill already on, or a failed chance roll sends the
		// beast back to Battle_Move.
		if (isMoveTypeEqualsSkillActTerms)
		{
			if (GameHost.AttemptAttackToWreck(skillPattern.owner))
			{
				skillOwner.SetCurrentState(ePawnState.Battle_Attack);
				return;
			}

			if (false == UserProperty.IsSkillUseLevel(skillOwner.Stat.ID))
			{
				skillOwner.SetCurrentState(ePawnState.Battle_Move);
				return;
			}

			if (skillPattern.skill.IsSkillOn)
			{
				skillOwner.SetCurrentState(ePawnState.Battle_Move);
				return;
			}

			if (false == skillPattern.skillAttr.IsGetSkillChance())
			{
				skillOwner.SetCurrentState(ePawnState.Battle_Move);
				return;
			}
		}
		else
		{
			// Other skill types first need an attackable wreck, and without one the beast moves
			// on; the level, already-on and chance checks then fall back to a plain attack instead
			// of moving.
			if (false == GameHost.AttemptAttackToWreck(skillPattern.owner))
			{
				skillOwner.SetCurrentState(ePawnState.Battle_Move);
				return;
			}

			if (false == UserProperty.IsSkillUseLevel(skillOwner.Stat.ID))
			{
				skillOwner.SetCurrentState(ePawnState.Battle_Attack);
				return;
			}

			if (skillPattern.skill.IsSkillOn)
			{
				skillOwner.SetCurrentState(ePawnState.Battle_Attack);
				return;
			}

			if (false == skillPattern.skillAttr.IsGetSkillChance())
			{
				skillOwner.SetCurrentState(ePawnState.Battle_Attack);
				return;
			}

			// Even after the chance roll succeeds, the skill is dropped in favour of moving when
			// every wreck is dead or no target wreck is set.
			if (GameHost.BattleWreckGenerator.IsAllDeath())
			{
				skillOwner.SetCurrentState(ePawnState.Battle_Move);
				return;
			}

			if (skillOwner.TargetWreck == null)
			{
				skillOwner.SetCurrentState(ePawnState.Battle_Move);
				return;
			}
		}

		// Marks the skill active so that later entries take the IsSkillOn fallback instead of
		// restarting it.
		skillPattern.skill.IsSkillOn = true;

		skillPattern.EnterAction();
	}

	public override void Doing()
	{
		skillPattern.DoingAction();
	}

	public override void Exit()
	{
		skillPattern.ExitAction();
	}

	private BeastSkillPattern createSkillFSMState(Beast skillOwner)
	{
		BeastSkillPattern result = null;

		// ThrowBolt and ThrowRock both build the ThrowRock pattern.
		switch (skillOwner.Skill.Attribute.SkillType)
		{
			case eSkillType.NoSkill:
				result = new BeastSkillState_NoSkill();
				break;
			case eSkillType.Rush:
				result = new BeastSkillState_Rush();
				break;
			case eSkillType.AttackGoldUp:
				result = new BeastSkillState_AttackGoldUp();
				break;
			case eSkillType.AttackGoldUpWhole:
				result = new BeastSkillState_AttackGoldUpWhole();
				break;
			case eSkillType.OffensePowerUp:
				result = new BeastSkillState_OffensePowerUp();
				break;
			case eSkillType.OffensePowerUpWhole:
				result = new BeastSkillState_OffensePowerUpWhole();
				break;
			case eSkillType.AttackSpeedUp:
				result = new BeastSkillState_AttackSpeedUp();
				break;
			case eSkillType.HealSelf:
				result = new BeastSkillState_HealSelf();
				break;
			case eSkillType.HealWhole:
				result = new BeastSkillState_HealWhole();
				break;
			case eSkillType.HealSelf_OnAttack:
				result = new BeastSkillState_HealSelfOnAttack();
				break;
			case eSkillType.CarpetBoming:
				result = new BeastSkillState_CarpetBoming();
				break;
			case eSkillType.ElectricWave:
				result = new BeastSkillState_ElectricWave();
				break;
			case eSkillType.SonicBoom:
				result = new BeastSkillState_SonicBoom();
				break;
			case eSkillType.Cyclone:
				result = new BeastSkillState_Cyclone();
				break;
			case eSkillType.ThrowBolt:
				result = new BeastSkillState_ThrowRock();
				break;
			case eSkillType.ThrowRock:
				result = new BeastSkillState_ThrowRock();
				break;
			case eSkillType.ThunderDrop:
				result = new BeastSkillState_ThunderDrop();
				break;
			case eSkillType.PowerWave:
				result = new BeastSkillState_PowerWave();
				break;
			case eSkillType.StrongFist:
				result = new BeastSkillState_StrongFist();
				break;
			case eSkillType.BoneRain:
				result = new BeastSkillState_BoneRain();
				break;
			case eSkillType.FireMissile:
				result = new BeastSkillState_FireMissile();
				break;
			case eSkillType.LaserBeam:
				result = new BeastSkillState_LaserBeam();
				break;
		}

		// The pattern receives its owner here, before Enter reads skillPattern.owner, skill and
		// skillAttr.
		result.CacheValues(skillOwner);

		return result;
	}
}
