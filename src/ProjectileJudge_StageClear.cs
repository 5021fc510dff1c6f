/*
 * Returns false when the wreck generator reports every wreck dead, and true otherwise.
 */
using UnityEngine;

public class ProjectileJudge_StageClear : ProjectileJudge
{
    public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
    {
        if (GameHost.BattleWreckGenerator.IsAllDeath())
            return false;

        return true;
    }
}
