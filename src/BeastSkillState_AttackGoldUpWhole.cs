using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Whole-team gold buff: while the shared flag in BattleBuffInfos is on, every beast's hits take
/// more gold (GameData.GetBeastHitLootGold). It lasts until the stage changes, and only one copy
/// runs at a time.
/// </summary>
public class BeastSkillState_AttackGoldUpWhole : BeastSkillPattern
{
    public override void EnterAction()
    {
        // Another beast's gold buff is already on, so this one is cancelled and the beast moves on.
        if (GameHost.BattleBuffInfos.IsOnAttackGoldUpWhole)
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

    protected override void setOnShootSkill()
    {
        this.setShot((contactPos) =>
        {
            BattleBuffInfos buffInfos = GameHost.BattleBuffInfos;

            // The flag is set only when the skill fires and cleared at the stage change, where the
            // base finish also switches the skill off.
            buffInfos.IsOnAttackGoldUpWhole = true;
            buffInfos.AttackGoldUpWholeConstant = this.skill.Attribute.Constant;
            this.owner.OnStageChange += () =>
            {
                buffInfos.IsOnAttackGoldUpWhole = false;
            };

            this.playSkillActiveSFX(eSFX_Priority.Normal);

            List<Beast> allBeasts = GameHost.BattleBeastGenerator.GenerateBeasts;
            for (int i = 0; i < allBeasts.Count; i++)
            {
                this.playSkillFXByBuffType(allBeasts[i].transform.position, allBeasts[i].transform);
            }
        });
    }
}
