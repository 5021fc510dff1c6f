/*
 * Judges once without moving. On a hit it starts the perform; otherwise it calls the finish
 * callback and replaces it with a no-op.
 */
using System.Collections;

public class ProjectileMove_NoMove : ProjectileMove
{
    public override IEnumerator ExecuteMove(ProjectileRes resInfo, ProjectileAttr attr)
    {
        didAttack = false;

        if (resInfo.OnJudge.ExecuteJudge(resInfo, attr))
        {
            StartCoroutine(resInfo.OnPerform.ExecutePerform(resInfo, attr));
            didAttack = true;
        }

        if (!didAttack)
        {
            attr.OnActFinish();
            attr.OnActFinish = () => { };
            yield break;
        }
    }
}
