using UnityEngine;

/// <summary>
/// Owner's own attack buff: while the skill is on, Beast.GetAttackPower multiplies its power by
/// Constant. It lasts while the owner attacks its current target.
/// </summary>
public class BeastSkillState_OffensePowerUp : BeastSkillPattern
{
    public override void EnterAction()
    {
        this.setOnShootSkill();
        this.setOnFinishSkillAnimation(ePawnState.Battle_Attack);
        this.owner.SetAnimatorBySkill();
    }

    protected override void setOnShootSkill()
    {
        this.setShot((contactPos) =>
        {
            this.playSkillActiveSFX(eSFX_Priority.Normal);

            FXElements fxElements = App.Instance.FXElements;
            this.owner.ScaleUpByOffensePowerUpSkill();
            GameObject circleFX = this.playFXCircleByBuffType(fxElements.BeastSkillOffensePowerUpCircleFX.gameObject, this.owner.transform.position, this.owner.transform);

            this.setSkillFinishCallBacks();
            this.skill.OnSkillFinish += () =>
            {
                if (circleFX != null)
                {
                    circleFX.SetActive(false);
                    Object.Destroy(circleFX);
                }

                // Under the whole-team buff the beast keeps its larger scale until that buff ends.
                if (GameHost.BattleBuffInfos.IsOnOffensePowerUpWhole == false)
                {
                    this.owner.BackOriginScaleToBeast();
                }
            };
            this.setSkillFinishOnTargetLeft();
        });
    }
}
