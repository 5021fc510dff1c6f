/*
 * Judges up to AffectCount times, waiting AffectPeriod before each judge. Every passing judge
 * starts another perform, and the first failed judge stops stepping.
 */
using System.Collections;
using UnityEngine;

public class ProjectileMove_StepMove : ProjectileMove
{
    /// <summary>
    /// True only when no judge has passed on this component; in that case the finish callback runs
    /// once.
    /// </summary>
    bool hasNoStepMoveChance{ get{ return !didAttack; }}

    public override IEnumerator ExecuteMove(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var stepCount = attr.AffectCount;
        var curCount  = 0;
        while (curCount < stepCount)
        {
            yield return new WaitForSeconds(attr.AffectPeriod);
            curCount++;

            if (resInfo.OnJudge.ExecuteJudge(resInfo, attr))
            {
                didAttack = true;
                StartCoroutine(resInfo.OnPerform.ExecutePerform(resInfo, attr));
            }
            else
            {
                break;
            }
        }

        // 모든 발판 밟기에 실패한 경우에는 exit event 보낸다
        if (hasNoStepMoveChance)
        {
            attr.OnActFinish();
            attr.OnActFinish = () => { };
            yield break;
        }
    }
}
