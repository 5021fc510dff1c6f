/*
 * Casts a boost that raises attack power for the whole party, with at most one such boost active
 * at a time. The boost is kept as a flag and a constant on the shared battle buff data. On entry
 * the state either backs out to Battle_Move or wires the shoot, finish and animation-finish
 * callbacks and starts the skill animation. The shoot callback switches the buff on and gives each
 * beast a circle effect and a scale-up. When the owner's stage-change event fires, the flag is
 * cleared, the owner's scale is restored and the skill is finished.
 */
using System.Collections.Generic;
using UnityEngine;

public class BeastSkillState_OffensePowerUpWhole : BeastSkillPattern
{
    private Vector3 gaugeOriginScale;
    private BattleBeastGenerator beastGenerator;
    private BattleBuffInfos buffInfos;
    private static System.Action tp;
    public BeastSkillState_OffensePowerUpWhole()
    {
        this.beastGenerator = GameHost.BattleBeastGenerator;
        this.buffInfos = GameHost.BattleBuffInfos;
    }
    
    public override void EnterAction()
    {
        // If a whole-party boost is already active, the second caster turns its skill off and goes
        // straight to Battle_Move without playing any animation.
        if (this.buffInfos.IsOnOffensePowerUpWhole)
        {
            this.skill.IsSkillOn = false;
            this.owner.SetCurrentState(ePawnState.Battle_Move, false);
            return;
        }        
        this.setSkillFinishCallBacks();
        this.setOnShootSkill();
        this.setOnFinishSkillAnimation(ePawnState.Battle_Move);
        this.owner.SetAnimatorBySkill();            
    }
    
    public override void DoingAction()
    {
    }
    
    public override void ExitAction()
    {     
    }

    protected override void setOnShootSkill()
    {
        this.owner.OnShootSkill = (contactPos) =>
        {
            this.buffInfos.IsOnOffensePowerUpWhole = true;
            // The shared buff data takes the constant of whichever caster fired, while the flag
            // set just above marks the boost as active.
            this.buffInfos.OffensePowerUpWholeConstant = this.skill.Attribute.Constant;

            this.playSkillActiveSFX(eSFX_Priority.Normal);

            this.playFXToWholeBeast();
        };
    }

    protected override void setSkillFinishCallBacks(GameObject fxPlayedObj = null)
    {
        base.setSkillFinishCallBacks();

        // The handler is added with += so earlier stage-change handlers stay attached. After
        // running the finish callback it replaces it with an empty one, so a later call does
        // nothing.
        this.owner.OnStageChange += () =>
        {
            this.buffInfos.IsOnOffensePowerUpWhole = false;
            this.owner.BackOriginScaleToBeast();

            this.skill.OnSkillFinish();
            this.skill.OnSkillFinish = () =>
            {

            };
        };
    }

    //광역공격력증가
    private void playFXToWholeBeast()
    {
        FXElements fxElements = App.Instance.FXElements;
        List<Beast> allBeasts = this.beastGenerator.GenerateBeasts;
        // The effect plays at the caster's position and the caster is scaled up before the
        // per-beast loop runs.
        this.playSkillFXByBuffType(this.owner.transform.position);
        this.owner.ScaleUpByOffensePowerUpSkill(); // for 전체공격력증가 스킬 & 동행공격력증가 스킬 시전 시 공격력 연속 올라가는 버그 픽스

        for (int i = 0; i < allBeasts.Count; i++)
        {
            Beast beast = allBeasts[i];
            // Other beasts whose own OffensePowerUpWhole skill is on are skipped. The caster
            // itself is never skipped, because this test needs beast != owner.
            if (beast != this.owner 
                && beast.Skill.Attribute.SkillType == eSkillType.OffensePowerUpWhole 
                && beast.Skill.IsSkillOn)
            {
                continue;
            }
            this.playFXCircleByBuffType(fxElements.BeastSkillOffensePowerUpCircleFX.gameObject, beast.transform.position, beast.transform);
            beast.ScaleUpByOffensePowerUpSkill();
        }
    }
}
