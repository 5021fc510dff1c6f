using UnityEngine;

/// <summary>
/// What one skill type does while its beast is in Battle_Skill. BeastStateBattle_Skill makes one
/// pattern per beast, caches the owner with CacheValues and runs EnterAction once the skill has
/// fired. The skill animation drives the rest: its shot event calls owner.OnShootSkill and its end
/// calls owner.OnSkillAnimationFinish, both set up here on entry.
/// </summary>
public abstract class BeastSkillPattern
{
    public Beast owner { get; private set; }
    public BeastSkill skill { get; private set; }
    public BeastSkillAttr skillAttr { get; private set; }

    private bool isShotPending;

    public void CacheValues(Beast skillOwner)
    {
        this.owner = skillOwner;
        this.skill = skillOwner.Skill;
        this.skillAttr = skillOwner.Skill.Attribute;
    }

    public abstract void EnterAction();

    /// <summary>
    /// The state is left by the animation's finish callback; nothing runs per frame.
    /// </summary>
    public virtual void DoingAction()
    {
    }

    /// <summary>
    /// A skill left before its shot (an escape in mid-animation) is dropped: the shot
    /// cannot fire later in another state, and the skill is switched off.
    /// </summary>
    public virtual void ExitAction()
    {
        this.owner.OnSkillAnimationFinish = () => { };

        if (this.isShotPending)
        {
            this.isShotPending = false;
            this.owner.OnShootSkill = (contactPos) => { };
            this.skill.OnSkillFinish();
        }
    }

    /// <summary>
    /// By default the skill's projectile flies from the animation's contact position to the target
    /// wreck, or drops at the contact position when there is no target.
    /// </summary>
    protected virtual void setOnShootSkill()
    {
        this.setShot((contactPos) =>
        {
            this.playSkillActiveSFX(eSFX_Priority.Normal);

            Vector3 targetPosition = this.owner.TargetWreck != null ? this.owner.TargetWreck.transform.position : contactPos;
            ProjectileAttr attr = this.getProjectileAttr(targetPosition);
            this.shootProjectile(attr, contactPos, 0);
        });
    }

    /// <summary>
    /// Sets the shot of this activation. The shot counts as pending until the animation fires it,
    /// which ExitAction checks.
    /// </summary>
    protected void setShot(System.Action<Vector3> shot)
    {
        this.isShotPending = true;
        this.owner.OnShootSkill = (contactPos) =>
        {
            this.isShotPending = false;
            shot(contactPos);
        };
    }

    /// <summary>
    /// Makes OnSkillFinish switch the skill off and stop the given effect. It runs its work once
    /// and then falls back to only switching the skill off, so callbacks added with += (and an
    /// effect stopped there) are not run a second time. The stage change finishes whatever is
    /// still on, since skill projectiles are removed then without reporting their end.
    /// </summary>
    protected virtual void setSkillFinishCallBacks(GameObject fxPlayedObj = null)
    {
        this.skill.OnSkillFinish = () =>
        {
            this.skill.OnSkillFinish = this.releaseSkill;
            this.releaseSkill();

            if (fxPlayedObj != null)
            {
                GameHost.StopFX(fxPlayedObj);
            }
        };

        this.owner.OnStageChange += () =>
        {
            this.skill.OnSkillFinish();
        };
    }

    /// <summary>
    /// For buffs that last while the beast attacks its current target: the skill finishes when the
    /// beast goes idle or back to moving, that is once the target is done or out of reach.
    /// Call after setSkillFinishCallBacks, whose finish this extends.
    /// </summary>
    protected void setSkillFinishOnTargetLeft()
    {
        System.Action cancelSubscribe = null;
        cancelSubscribe = this.owner.OnChangeState.Subscribe((state) =>
        {
            if (state != ePawnState.Battle_Idle && state != ePawnState.Battle_Move)
            {
                return;
            }

            cancelSubscribe();
            this.skill.OnSkillFinish();
        });

        this.skill.OnSkillFinish += () =>
        {
            cancelSubscribe();
        };
    }

    /// <summary>
    /// After the skill animation the beast goes on to nextState.
    /// </summary>
    protected virtual void setOnFinishSkillAnimation(ePawnState nextState)
    {
        this.owner.OnSkillAnimationFinish = () =>
        {
            this.owner.SetCurrentState(nextState, false);
        };
    }

    /// <summary>
    /// Skills with no entry in the sound table play nothing.
    /// </summary>
    protected void playSkillActiveSFX(eSFX_Priority priority)
    {
        SkillSoundSet soundSet = GameHost.BeastSound.GetSkillSoundSet(this.skillAttr.SkillType);

        if (soundSet == null)
        {
            return;
        }

        GameHost.PlaySFX(priority, soundSet.SkillActiveFileName);
    }

    /// <summary>
    /// Plays the effect of the skill's kind of buff: speed for Rush and attack speed, gold for the
    /// gold buffs, healing for the heals. Returns the played object, or null for a skill whose
    /// buff shows no such effect (the attack buffs show their circle marker instead).
    /// </summary>
    protected GameObject playSkillFXByBuffType(Vector3 pos, Transform parent = null)
    {
        FXElements fxElements = App.Instance.FXElements;
        FXDestroySelf fxPrefab = null;

        switch (this.skillAttr.SkillType)
        {
            case eSkillType.Rush:
            case eSkillType.AttackSpeedUp:
                fxPrefab = fxElements.SupplyBoxOpen_SpeedUpFX;
                break;
            case eSkillType.AttackGoldUp:
            case eSkillType.AttackGoldUpWhole:
                fxPrefab = fxElements.SupplyBoxOpen_GoldFX;
                break;
            case eSkillType.HealSelf:
            case eSkillType.HealSelf_OnAttack:
            case eSkillType.HealWhole:
                fxPrefab = fxElements.SupplyBox_HealFX;
                break;
        }

        if (fxPrefab == null)
        {
            return null;
        }

        return GameHost.PlayFX(fxPrefab.gameObject, pos, parent);
    }

    /// <summary>
    /// The circle marker stays under the beast it marks; Beast removes every marker when the stage
    /// changes, and a buff that ends sooner destroys the returned object itself.
    /// </summary>
    protected GameObject playFXCircleByBuffType(GameObject fxPrefab, Vector3 pos, Transform parent)
    {
        return GameHost.PlayFX(fxPrefab, pos, parent);
    }

    /// <summary>
    /// Damage, critical ratio and reward chance come from the owner as for a normal attack; the
    /// damage is worked out now, so a buff that ends later does not change it.
    /// </summary>
    protected ProjectileAttr getProjectileAttr(Vector3 targetPos)
    {
        ProjectileAttr attr = GameHost.GameDB.GetProjectileAttr(this.skillAttr.ProjectileType, this.owner);

        attr.TargetPosition = targetPos;
        attr.CriRatio = this.owner.Stat.CriRate;
        attr.RewardChance = RewardChance.CreateRewardChance(this.owner.Stat);

        return attr;
    }

    /// <summary>
    /// Skill projectiles are not pooled: each is a new copy under the battle's skill projectile
    /// root, which GameHost clears on stage clear, and it destroys itself when it ends. The skill
    /// stays on until the projectile's act finishes. startDelay holds the projectile back that
    /// many seconds.
    /// </summary>
    protected void shootProjectile(ProjectileAttr attr, Vector3 spawnPos, float startDelay)
    {
        ProjectileRes res = GameHost.ProjectileResFactory.GetProjectileResByBeastID(this.skillAttr.ProjectileType, this.skillAttr.BeastID);
        Transform projectileRoot = GameHost.Bind.Battle.SkillProjectileTrans;

        ProjectilePlayer player = Object.Instantiate(res.ProjectilePrefab);
        player.transform.position = spawnPos;

        attr.OnActFinish += () =>
        {
            this.skill.OnSkillFinish();
        };
        attr.OnProjectilePlayerDeath += (deadPlayer) =>
        {
            Object.Destroy(deadPlayer.gameObject);
        };
        this.skill.ProjectileAttr = attr;

        GameHost.PlayFX(res.ActiveFXPrefab, spawnPos);

        player.Initialize(res, attr, projectileRoot);
        player.Play(startDelay);
    }

    private void releaseSkill()
    {
        this.skill.IsSkillOn = false;
        this.skill.ProjectileAttr = null;
    }
}
