/*
 * Holds the battle sound lookup tables for beasts and picks which clip name to play. Initialize
 * fills five dictionaries: beast ID to footstep type, footstep type to clip names, beast ID to
 * attack clip names, beast ID to attack-hit clip names, and skill type to a SkillSoundSet.
 * PlayFootStepSFX and PlayAttackSFX look a beast up, pick one name at random from its list and
 * hand it to the app's FX player, with footsteps at Low priority and attacks at Normal. The two
 * getters return the stored hit list or skill set to the caller. Initialize must run exactly once
 * after construction and before any lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// A plain C# class with no base type; the constructor leaves every table empty, so every lookup
/// fails until Initialize has filled them.
/// </summary>
public class BeastSound
{
	/// <summary>
	/// Selects one of four clip lists in footStepFileNames; beasts map to a value of this enum
	/// rather than to file names, so many beasts share one list.
	/// </summary>
	public enum eFootStepType
	{
		FootStepA,
		FootStepB,
		FlappingA,
		FlappingB
	}

	/// <summary>
	/// Beast ID to footstep type; PlayFootStepSFX reads this first, then uses the type as the key
	/// into footStepFileNames.
	/// </summary>
	Dictionary< int, eFootStepType > footSteps;
	/// <summary>
	/// After Initialize, holds exactly one three-name list per enum value.
	/// </summary>
	Dictionary< eFootStepType, List<string> > footStepFileNames;

	/// <summary>
	/// Beast ID to three attack names; it is filled with the same 40 IDs as footSteps and
	/// attackHitFileNames.
	/// </summary>
	Dictionary< int, List<string> > attackFileNames;
	/// <summary>
	/// Beast ID to three hit names, handed out as-is by GetNormalAttackHitSFXName; some IDs hold
	/// three string.Empty entries instead of names.
	/// </summary>
	Dictionary< int, List<string> > attackHitFileNames;

	/// <summary>
	/// Skill type to its sound set; a skill type not added here makes GetSkillSoundSet return null.
	/// </summary>
	Dictionary< eSkillType, SkillSoundSet > skillSetFileNames;

	public BeastSound()
	{
		footSteps = new Dictionary<int, eFootStepType>();
		footStepFileNames = new Dictionary<eFootStepType, List<string>>();

		attackFileNames = new Dictionary<int, List<string>>();
		attackHitFileNames = new Dictionary<int, List<string>>();

		skillSetFileNames = new Dictionary<eSkillType, SkillSoundSet>();
	}

	/// <summary>
	/// Each init step fills its own dictionary and none reads another, so their order does not
	/// matter. Dictionary.Add throws ArgumentException on a repeated key, so a second call to
	/// Initialize fails in initAttackFileNames. PlayFootStepSFX needs both the
	/// initFootStepTypeByBeastID and the initFootStepFileNames tables.
	/// </summary>
	public void Initialize()
	{
		initAttackFileNames();
		initAttackHitFileNames();

		initFootStepTypeByBeastID();
		initFootStepFileNames();

		initSkillActiveFileNames();
	}

	/// <summary>
	/// Registers one SkillSoundSet per skill. The first argument is a single name; the second is
	/// either null or a list of names. Several skills reuse the same first name (Rush and
	/// StrongFist, HealSelf_OnAttack and HealWhole, OffensePowerUp and OffensePowerUpWhole). Each
	/// entry still builds its own object and list, so editing one entry's list leaves the others
	/// unchanged.
	/// </summary>
	void initSkillActiveFileNames()
	{
		skillSetFileNames.Add(eSkillType.Rush, new SkillSoundSet(
			"Battle_Beast_Skill_A",
			null
		));
		skillSetFileNames.Add(eSkillType.ElectricWave, new SkillSoundSet(
			"Battle_Beast_Skill_Electric",
			null
		));

		skillSetFileNames.Add(eSkillType.HealSelf, new SkillSoundSet(
			"Battle_Beast_Skill_Heal",
			null
		));
		skillSetFileNames.Add(eSkillType.OffensePowerUp, new SkillSoundSet(
			"Battle_Beast_Skill_Attackup",
			null
		));
		skillSetFileNames.Add(eSkillType.CarpetBoming, new SkillSoundSet(
			"Battle_Beast_Skill_01Z",
			null
		));

		// AttackHPStrongest, AttackRandomEnemy and AttackSpeedUp2x carry the same three Hit_A
		// names, each in a separate List instance.
		skillSetFileNames.Add(eSkillType.AttackHPStrongest, new SkillSoundSet(
			"Battle_Beast_Skill_Mr.9",
			new List<string>() {
				"Battle_Beast_Skill_Hit_A1",
				"Battle_Beast_Skill_Hit_A2",
				"Battle_Beast_Skill_Hit_A3"
			}
		));
		skillSetFileNames.Add(eSkillType.AttackGoldUpWhole, new SkillSoundSet(
			"Battle_Beast_Skill_Goldup",
			null
		));
		skillSetFileNames.Add(eSkillType.AttackSpeedUp, new SkillSoundSet(
			"Battle_Beast_Skill_Speedup",
			null
		));
		skillSetFileNames.Add(eSkillType.AttackRandomEnemy, new SkillSoundSet(
			"Battle_Beast_Skill_B",
			new List<string>() {
				"Battle_Beast_Skill_Hit_A1",
				"Battle_Beast_Skill_Hit_A2",
				"Battle_Beast_Skill_Hit_A3"
			}
		));

		skillSetFileNames.Add(eSkillType.AttackSpeedUp2x, new SkillSoundSet(
			"Battle_Beast_Skill_C",
			new List<string>() {
				"Battle_Beast_Skill_Hit_A1",
				"Battle_Beast_Skill_Hit_A2",
				"Battle_Beast_Skill_Hit_A3"
			}
		));
		// Kamikaze and Missile3Round pass a one-element list, unlike the three-name lists used
		// elsewhere in this method.
		skillSetFileNames.Add(eSkillType.Kamikaze, new SkillSoundSet(
			"Battle_Beast_Skill_Husler",
			new List<string>() {
				"Battle_Beast_Skill_Hit_Stone"
			}
		));
		skillSetFileNames.Add(eSkillType.Missile3Round, new SkillSoundSet(
			"Battle_Beast_Skill_Missile",
			new List<string>() {
				"Battle_Beast_Skill_Hit_Missile"
			}
		));


		// Reuses the Rush name but is registered under its own key, so a lookup by StrongFist
		// returns a different SkillSoundSet object from Rush.
		skillSetFileNames.Add(eSkillType.StrongFist, new SkillSoundSet(
			"Battle_Beast_Skill_A",
			null
		));

		skillSetFileNames.Add(eSkillType.HealSelf_OnAttack, new SkillSoundSet(
			"Battle_Beast_Skill_Heal2",
			null
		));
		skillSetFileNames.Add(eSkillType.WindArrowAir2E, new SkillSoundSet(
			"Battle_Beast_Skill_Wind",
			new List<string>() {
				"Battle_Beast_Skill_Hit_B1",
				"Battle_Beast_Skill_Hit_B2",
				"Battle_Beast_Skill_Hit_B3"
			}
		));
		skillSetFileNames.Add(eSkillType.HealWhole, new SkillSoundSet(
			"Battle_Beast_Skill_Heal2",
			null
		));
		skillSetFileNames.Add(eSkillType.OffensePowerUpWhole, new SkillSoundSet(
			"Battle_Beast_Skill_Attackup",
			null
		));
		skillSetFileNames.Add(eSkillType.ThunderDrop, new SkillSoundSet(
			"Battle_Beast_Skill_Electric2",
			null
		));
		skillSetFileNames.Add(eSkillType.BoneRain, new SkillSoundSet(
			"Battle_Beast_Skill_Ice",
			null
		));
		skillSetFileNames.Add(eSkillType.LaserBeam, new SkillSoundSet(
			"Battle_Beast_Skill_Gaze",
			null
		));
	}

	/// <summary>
	/// IDs are added in pairs ending in 0 and 1 with equal contents. The string.Empty entries keep
	/// each list at three items like every other entry. GetNormalAttackHitSFXName returns them
	/// unchanged and does not filter them.
	/// </summary>
	void initAttackHitFileNames()
	{
		attackHitFileNames.Add(1000010, new List<string>{
			string.Empty,
			string.Empty,
			string.Empty
		});
		attackHitFileNames.Add(1000011, new List<string>{
			string.Empty,
			string.Empty,
			string.Empty
		});

		attackHitFileNames.Add(1000020, new List<string>{
			string.Empty,
			string.Empty,
			string.Empty
		});
		attackHitFileNames.Add(1000021, new List<string>{
			string.Empty,
			string.Empty,
			string.Empty
		});
		// An ID's hit list is set independently of its attack list. For example, 1000030 pairs
		// LongAttack_A attack names with Hit_A, while 1000040 pairs LongAttack_B attack names with
		// Hit_A as well.
		attackHitFileNames.Add(1000030, new List<string>{
			"Battle_Beast_LongAttack_Hit_A1",
			"Battle_Beast_LongAttack_Hit_A2",
			"Battle_Beast_LongAttack_Hit_A3"
		});
		attackHitFileNames.Add(1000031, new List<string>{
			"Battle_Beast_LongAttack_Hit_A1",
			"Battle_Beast_LongAttack_Hit_A2",
			"Battle_Beast_LongAttack_Hit_A3"
		});

		attackHitFileNames.Add(1000040, new List<string>{
			"Battle_Beast_LongAttack_Hit_A1",
			"Battle_Beast_LongAttack_Hit_A2",
			"Battle_Beast_LongAttack_Hit_A3"
		});
		attackHitFileNames.Add(1000041, new List<string>{
			"Battle_Beast_LongAttack_Hit_A1",
			"Battle_Beast_LongAttack_Hit_A2",
			"Battle_Beast_LongAttack_Hit_A3"
		});

		attackHitFileNames.Add(1000050, new List<string>{
			string.Empty,
			string.Empty,
			string.Empty
		});
		attackHitFileNames.Add(1000051, new List<string>{
			string.Empty,
			string.Empty,
			string.Empty
		});
		attackHitFileNames.Add(1000060, new List<string>{
			"Battle_Beast_LongAttack_Hit_A1",
			"Battle_Beast_LongAttack_Hit_A2",
			"Battle_Beast_LongAttack_Hit_A3"
		});
		attackHitFileNames.Add(1000061, new List<string>{
			"Battle_Beast_LongAttack_Hit_A1",
			"Battle_Beast_LongAttack_Hit_A2",
			"Battle_Beast_LongAttack_Hit_A3"
		});


		attackHitFileNames.Add(1000070, new List<string>{
			string.Empty,
			string.Empty,
			string.Empty
		});
		attackHitFileNames.Add(1000071, new List<string>{
			string.Empty,
			string.Empty,
			string.Empty
		});

		attackHitFileNames.Add(1000080, new List<string>{
			"Battle_Beast_LongAttack_Hit_A1",
			"Battle_Beast_LongAttack_Hit_A2",
			"Battle_Beast_LongAttack_Hit_A3"
		});
		attackHitFileNames.Add(1000081, new List<string>{
			"Battle_Beast_LongAttack_Hit_A1",
			"Battle_Beast_LongAttack_Hit_A2",
			"Battle_Beast_LongAttack_Hit_A3"
		});

		attackHitFileNames.Add(1000090, new List<string>{
			string.Empty,
			string.Empty,
			string.Empty
		});
		attackHitFileNames.Add(1000091, new List<string>{
			string.Empty,
			string.Empty,
			string.Empty
		});
		attackHitFileNames.Add(1000100, new List<string>{
			string.Empty,
			string.Empty,
			string.Empty
		});
		attackHitFileNames.Add(1000101, new List<string>{
			string.Empty,
			string.Empty,
			string.Empty
		});
		// Hit_B names appear only for 1000110/1000111 and 1000160/1000161, and both pairs use
		// LongAttack_C attack names.
		attackHitFileNames.Add(1000110, new List<string>{
			"Battle_Beast_LongAttack_Hit_B1",
			"Battle_Beast_LongAttack_Hit_B2",
			"Battle_Beast_LongAttack_Hit_B3"
		});
		attackHitFileNames.Add(1000111, new List<string>{
			"Battle_Beast_LongAttack_Hit_B1",
			"Battle_Beast_LongAttack_Hit_B2",
			"Battle_Beast_LongAttack_Hit_B3"
		});

		attackHitFileNames.Add(1000120, new List<string>{
			"Battle_Beast_LongAttack_Hit_A1",
			"Battle_Beast_LongAttack_Hit_A2",
			"Battle_Beast_LongAttack_Hit_A3"
		});
		attackHitFileNames.Add(1000121, new List<string>{
			"Battle_Beast_LongAttack_Hit_A1",
			"Battle_Beast_LongAttack_Hit_A2",
			"Battle_Beast_LongAttack_Hit_A3"
		});

		attackHitFileNames.Add(1000130, new List<string>{
			string.Empty,
			string.Empty,
			string.Empty
		});
		attackHitFileNames.Add(1000131, new List<string>{
			string.Empty,
			string.Empty,
			string.Empty
		});
		attackHitFileNames.Add(1000140, new List<string>{
			string.Empty,
			string.Empty,
			string.Empty
		});
		attackHitFileNames.Add(1000141, new List<string>{
			string.Empty,
			string.Empty,
			string.Empty
		});

		attackHitFileNames.Add(1000150, new List<string>{
			"Battle_Beast_LongAttack_Hit_A1",
			"Battle_Beast_LongAttack_Hit_A2",
			"Battle_Beast_LongAttack_Hit_A3"
		});
		attackHitFileNames.Add(1000151, new List<string>{
			"Battle_Beast_LongAttack_Hit_A1",
			"Battle_Beast_LongAttack_Hit_A2",
			"Battle_Beast_LongAttack_Hit_A3"
		});

		attackHitFileNames.Add(1000160, new List<string>{
			"Battle_Beast_LongAttack_Hit_B1",
			"Battle_Beast_LongAttack_Hit_B2",
			"Battle_Beast_LongAttack_Hit_B3"
		});
		attackHitFileNames.Add(1000161, new List<string>{
			"Battle_Beast_LongAttack_Hit_B1",
			"Battle_Beast_LongAttack_Hit_B2",
			"Battle_Beast_LongAttack_Hit_B3"
		});

		attackHitFileNames.Add(1000170, new List<string>{
			string.Empty,
			string.Empty,
			string.Empty
		});
		attackHitFileNames.Add(1000171, new List<string>{
			string.Empty,
			string.Empty,
			string.Empty
		});

		attackHitFileNames.Add(1000180, new List<string>{
			string.Empty,
			string.Empty,
			string.Empty
		});
		attackHitFileNames.Add(1000181, new List<string>{
			string.Empty,
			string.Empty,
			string.Empty
		});

		attackHitFileNames.Add(1000190, new List<string>{
			"Battle_Beast_LongAttack_Hit_A1",
			"Battle_Beast_LongAttack_Hit_A2",
			"Battle_Beast_LongAttack_Hit_A3"
		});
		attackHitFileNames.Add(1000191, new List<string>{
			"Battle_Beast_LongAttack_Hit_A1",
			"Battle_Beast_LongAttack_Hit_A2",
			"Battle_Beast_LongAttack_Hit_A3"
		});

		// These are the only IDs with Hit_C names; their attack names are LongAttack_D.
		attackHitFileNames.Add(1000200, new List<string>{
			"Battle_Beast_LongAttack_Hit_C1",
			"Battle_Beast_LongAttack_Hit_C2",
			"Battle_Beast_LongAttack_Hit_C3"
		});
		attackHitFileNames.Add(1000201, new List<string>{
			"Battle_Beast_LongAttack_Hit_C1",
			"Battle_Beast_LongAttack_Hit_C2",
			"Battle_Beast_LongAttack_Hit_C3"
		});
	}

	/// <summary>
	/// Every ID gets three names: either the shared Attack1..3 set or one of the LongAttack A to D
	/// sets. PlayAttackSFX draws from these lists, so each list must keep at least one name.
	/// </summary>
	void initAttackFileNames()
	{
		attackFileNames.Add(1000010, new List<string>{
			"Battle_Beast_Attack1",
			"Battle_Beast_Attack2",
			"Battle_Beast_Attack3"
		});
		attackFileNames.Add(1000011, new List<string>{
			"Battle_Beast_Attack1",
			"Battle_Beast_Attack2",
			"Battle_Beast_Attack3"
		});

		attackFileNames.Add(1000020, new List<string>{
			"Battle_Beast_Attack1",
			"Battle_Beast_Attack2",
			"Battle_Beast_Attack3"
		});
		attackFileNames.Add(1000021, new List<string>{
			"Battle_Beast_Attack1",
			"Battle_Beast_Attack2",
			"Battle_Beast_Attack3"
		});
		attackFileNames.Add(1000030, new List<string>{
			"Battle_Beast_LongAttack_A1",
			"Battle_Beast_LongAttack_A2",
			"Battle_Beast_LongAttack_A3"
		});
		attackFileNames.Add(1000031, new List<string>{
			"Battle_Beast_LongAttack_A1",
			"Battle_Beast_LongAttack_A2",
			"Battle_Beast_LongAttack_A3"
		});

		attackFileNames.Add(1000040, new List<string>{
			"Battle_Beast_LongAttack_B1",
			"Battle_Beast_LongAttack_B2",
			"Battle_Beast_LongAttack_B3"
		});
		attackFileNames.Add(1000041, new List<string>{
			"Battle_Beast_LongAttack_B1",
			"Battle_Beast_LongAttack_B2",
			"Battle_Beast_LongAttack_B3"
		});

		attackFileNames.Add(1000050, new List<string>{
			"Battle_Beast_Attack1",
			"Battle_Beast_Attack2",
			"Battle_Beast_Attack3"
		});
		attackFileNames.Add(1000051, new List<string>{
			"Battle_Beast_Attack1",
			"Battle_Beast_Attack2",
			"Battle_Beast_Attack3"
		});

		attackFileNames.Add(1000060, new List<string>{
			"Battle_Beast_LongAttack_A1",
			"Battle_Beast_LongAttack_A2",
			"Battle_Beast_LongAttack_A3"
		});
		attackFileNames.Add(1000061, new List<string>{
			"Battle_Beast_LongAttack_A1",
			"Battle_Beast_LongAttack_A2",
			"Battle_Beast_LongAttack_A3"
		});

		attackFileNames.Add(1000070, new List<string>{
			"Battle_Beast_Attack1",
			"Battle_Beast_Attack2",
			"Battle_Beast_Attack3"
		});
		attackFileNames.Add(1000071, new List<string>{
			"Battle_Beast_Attack1",
			"Battle_Beast_Attack2",
			"Battle_Beast_Attack3"
		});

		attackFileNames.Add(1000080, new List<string>{
			"Battle_Beast_LongAttack_B1",
			"Battle_Beast_LongAttack_B2",
			"Battle_Beast_LongAttack_B3"
		});
		attackFileNames.Add(1000081, new List<string>{
			"Battle_Beast_LongAttack_B1",
			"Battle_Beast_LongAttack_B2",
			"Battle_Beast_LongAttack_B3"
		});

		attackFileNames.Add(1000090, new List<string>{
			"Battle_Beast_Attack1",
			"Battle_Beast_Attack2",
			"Battle_Beast_Attack3"
		});
		attackFileNames.Add(1000091, new List<string>{
			"Battle_Beast_Attack1",
			"Battle_Beast_Attack2",
			"Battle_Beast_Attack3"
		});

		attackFileNames.Add(1000100, new List<string>{
			"Battle_Beast_Attack1",
			"Battle_Beast_Attack2",
			"Battle_Beast_Attack3"
		});
		attackFileNames.Add(1000101, new List<string>{
			"Battle_Beast_Attack1",
			"Battle_Beast_Attack2",
			"Battle_Beast_Attack3"
		});
		attackFileNames.Add(1000110, new List<string>{
			"Battle_Beast_LongAttack_C1",
			"Battle_Beast_LongAttack_C2",
			"Battle_Beast_LongAttack_C3"
		});
		attackFileNames.Add(1000111, new List<string>{
			"Battle_Beast_LongAttack_C1",
			"Battle_Beast_LongAttack_C2",
			"Battle_Beast_LongAttack_C3"
		});
		attackFileNames.Add(1000120, new List<string>{
			"Battle_Beast_LongAttack_A1",
			"Battle_Beast_LongAttack_A2",
			"Battle_Beast_LongAttack_A3"
		});
		attackFileNames.Add(1000121, new List<string>{
			"Battle_Beast_LongAttack_A1",
			"Battle_Beast_LongAttack_A2",
			"Battle_Beast_LongAttack_A3"
		});

		attackFileNames.Add(1000130, new List<string>{
			"Battle_Beast_Attack1",
			"Battle_Beast_Attack2",
			"Battle_Beast_Attack3"
		});
		attackFileNames.Add(1000131, new List<string>{
			"Battle_Beast_Attack1",
			"Battle_Beast_Attack2",
			"Battle_Beast_Attack3"
		});
		attackFileNames.Add(1000140, new List<string>{
			"Battle_Beast_Attack1",
			"Battle_Beast_Attack2",
			"Battle_Beast_Attack3"
		});
		attackFileNames.Add(1000141, new List<string>{
			"Battle_Beast_Attack1",
			"Battle_Beast_Attack2",
			"Battle_Beast_Attack3"
		});
		attackFileNames.Add(1000150, new List<string>{
			"Battle_Beast_LongAttack_A1",
			"Battle_Beast_LongAttack_A2",
			"Battle_Beast_LongAttack_A3"
		});
		attackFileNames.Add(1000151, new List<string>{
			"Battle_Beast_LongAttack_A1",
			"Battle_Beast_LongAttack_A2",
			"Battle_Beast_LongAttack_A3"
		});
		attackFileNames.Add(1000160, new List<string>{
			"Battle_Beast_LongAttack_C1",
			"Battle_Beast_LongAttack_C2",
			"Battle_Beast_LongAttack_C3"
		});
		attackFileNames.Add(1000161, new List<string>{
			"Battle_Beast_LongAttack_C1",
			"Battle_Beast_LongAttack_C2",
			"Battle_Beast_LongAttack_C3"
		});
		attackFileNames.Add(1000170, new List<string>{
			"Battle_Beast_Attack1",
			"Battle_Beast_Attack2",
			"Battle_Beast_Attack3"
		});
		attackFileNames.Add(1000171, new List<string>{
			"Battle_Beast_Attack1",
			"Battle_Beast_Attack2",
			"Battle_Beast_Attack3"
		});
		attackFileNames.Add(1000180, new List<string>{
			"Battle_Beast_Attack1",
			"Battle_Beast_Attack2",
			"Battle_Beast_Attack3"
		});
		attackFileNames.Add(1000181, new List<string>{
			"Battle_Beast_Attack1",
			"Battle_Beast_Attack2",
			"Battle_Beast_Attack3"
		});
		attackFileNames.Add(1000190, new List<string>{
			"Battle_Beast_LongAttack_A1",
			"Battle_Beast_LongAttack_A2",
			"Battle_Beast_LongAttack_A3"
		});
		attackFileNames.Add(1000191, new List<string>{
			"Battle_Beast_LongAttack_A1",
			"Battle_Beast_LongAttack_A2",
			"Battle_Beast_LongAttack_A3"
		});
		attackFileNames.Add(1000200, new List<string>{
			"Battle_Beast_LongAttack_D1",
			"Battle_Beast_LongAttack_D2",
			"Battle_Beast_LongAttack_D3"
		});
		attackFileNames.Add(1000201, new List<string>{
			"Battle_Beast_LongAttack_D1",
			"Battle_Beast_LongAttack_D2",
			"Battle_Beast_LongAttack_D3"
		});
	}

	/// <summary>
	/// Keys match those of the two attack tables. PlayFootStepSFX throws KeyNotFoundException for
	/// an ID missing here even when the ID has attack entries, so a new beast needs a row in all
	/// three ID tables.
	/// </summary>
	void initFootStepTypeByBeastID()
	{
		footSteps.Add(1000010, eFootStepType.FootStepA);
		footSteps.Add(1000011, eFootStepType.FootStepA);

		footSteps.Add(1000020, eFootStepType.FootStepA);
		footSteps.Add(1000021, eFootStepType.FootStepA);
		footSteps.Add(1000030, eFootStepType.FlappingA);
		footSteps.Add(1000031, eFootStepType.FlappingA);

		footSteps.Add(1000040, eFootStepType.FootStepB);
		footSteps.Add(1000041, eFootStepType.FootStepB);

		footSteps.Add(1000050, eFootStepType.FootStepA);
		footSteps.Add(1000051, eFootStepType.FootStepA);
		footSteps.Add(1000060, eFootStepType.FlappingA);
		footSteps.Add(1000061, eFootStepType.FlappingA);

		footSteps.Add(1000070, eFootStepType.FootStepA);
		footSteps.Add(1000071, eFootStepType.FootStepA);
		footSteps.Add(1000080, eFootStepType.FootStepB);
		footSteps.Add(1000081, eFootStepType.FootStepB);

		footSteps.Add(1000090, eFootStepType.FootStepA);
		footSteps.Add(1000091, eFootStepType.FootStepA);
		footSteps.Add(1000100, eFootStepType.FootStepA);
		footSteps.Add(1000101, eFootStepType.FootStepA);
		footSteps.Add(1000110, eFootStepType.FootStepB);
		footSteps.Add(1000111, eFootStepType.FootStepB);
		// The only pair mapped to FlappingB; every other flying pair uses FlappingA.
		footSteps.Add(1000120, eFootStepType.FlappingB);
		footSteps.Add(1000121, eFootStepType.FlappingB);

		footSteps.Add(1000130, eFootStepType.FootStepA);
		footSteps.Add(1000131, eFootStepType.FootStepA);
		footSteps.Add(1000140, eFootStepType.FootStepA);
		footSteps.Add(1000141, eFootStepType.FootStepA);
		footSteps.Add(1000150, eFootStepType.FlappingA);
		footSteps.Add(1000151, eFootStepType.FlappingA);
		footSteps.Add(1000160, eFootStepType.FootStepB);
		footSteps.Add(1000161, eFootStepType.FootStepB);
		footSteps.Add(1000170, eFootStepType.FootStepA);
		footSteps.Add(1000171, eFootStepType.FootStepA);
		footSteps.Add(1000180, eFootStepType.FootStepA);
		footSteps.Add(1000181, eFootStepType.FootStepA);
		footSteps.Add(1000190, eFootStepType.FlappingA);
		footSteps.Add(1000191, eFootStepType.FlappingA);
		footSteps.Add(1000200, eFootStepType.FootStepB);
		footSteps.Add(1000201, eFootStepType.FootStepB);
	}

	/// <summary>
	/// Covers all four enum values. Adding an enum value without a list here makes PlayFootStepSFX
	/// throw KeyNotFoundException for any beast mapped to that value.
	/// </summary>
	void initFootStepFileNames()
	{
		footStepFileNames.Add(eFootStepType.FootStepA, new List<string>{
			"Battle_Beast_FootStep_A1",
			"Battle_Beast_FootStep_A2",
			"Battle_Beast_FootStep_A3"
		});
		footStepFileNames.Add(eFootStepType.FootStepB, new List<string>{
			"Battle_Beast_FootStep_B1",
			"Battle_Beast_FootStep_B2",
			"Battle_Beast_FootStep_B3"
		});
		footStepFileNames.Add(eFootStepType.FlappingA, new List<string>{
			"Battle_Beast_Flapping_A1",
			"Battle_Beast_Flapping_A2",
			"Battle_Beast_Flapping_A3"
		});
		footStepFileNames.Add(eFootStepType.FlappingB, new List<string>{
			"Battle_Beast_Flapping_B1",
			"Battle_Beast_Flapping_B2",
			"Battle_Beast_Flapping_B3"
		});
	}

	/// <summary>
	/// Uses two lookups: ID to type, then type to names. Example: 1000120 gives FlappingB, whose
	/// list is Flapping_B1..B3; if Random.Range(0, 3) returns 2, Battle_Beast_Flapping_B3 plays at
	/// Low priority. An unknown ID throws KeyNotFoundException at the first lookup.
	/// </summary>
	public void PlayFootStepSFX( int beastID )
	{
		eFootStepType footStepType = footSteps[beastID];
		List<string> fileNames = footStepFileNames[footStepType];

		playRandomSFXByFileNameList(fileNames, true);
	}

	/// <summary>
	/// An unknown ID throws KeyNotFoundException. Attack sounds go out at Normal priority because
	/// isFootstepSFX is false.
	/// </summary>
	public void PlayAttackSFX( int beastID )
	{
		List<string> beastAttackSFXs = attackFileNames[ beastID ];
		playRandomSFXByFileNameList(beastAttackSFXs, false);
	}

	/// <summary>
	/// The int overload of Random.Range excludes its upper bound, so the index runs from 0 to Count
	/// - 1, and each of the three names has a one-in-three chance. An empty list would make
	/// Range(0, 0) return 0 and the indexer throw ArgumentOutOfRangeException; no table filled here
	/// holds an empty list.
	/// </summary>
	void playRandomSFXByFileNameList(List<string> fileNames, bool isFootstepSFX)
	{
		var randomIndex = UnityEngine.Random.Range( 0, fileNames.Count );
		string sfxName = fileNames[randomIndex];

		// Normal is the default; only the footstep path lowers it.
		eSFX_Priority priority = eSFX_Priority.Normal;
		if (isFootstepSFX)
		{
			// to prevent footstep SFX cut off the important SFXs
			priority = eSFX_Priority.Low;
		}

		// Only the priority and the name differ between callers; the remaining two arguments are
		// the same for footsteps and attacks.
		App.Instance.Sound.Fx.Play(priority, sfxName, 0f, false);
	}

	/// <summary>
	/// Returns the stored list itself, not a copy, so a caller that modifies it changes what later
	/// calls return. The indexer throws KeyNotFoundException for an unregistered ID before the null
	/// check runs. For a registered ID, the result may hold string.Empty entries.
	/// </summary>
	public List<string> GetNormalAttackHitSFXName( int beastID )
	{
		List<string> attackHitSFXName = attackHitFileNames[ beastID ];
		if ( attackHitSFXName != null )
		{
			return attackHitSFXName;
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Unlike the beast-ID methods, this checks ContainsKey first, so an unregistered skill type
	/// yields null instead of an exception, and callers must handle null. The returned
	/// SkillSoundSet is the instance stored in the table, shared by every caller.
	/// </summary>
	public SkillSoundSet GetSkillSoundSet(eSkillType skillType)
	{
		if (skillSetFileNames.ContainsKey(skillType))
		{
			return skillSetFileNames[skillType];
		}
		else
		{
			return null;
		}
	}

}
