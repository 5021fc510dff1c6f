/*
 * Deals damage over time to the owner beast's current target, like the plain dot perform. If the
 * target is lost or dies early, it still waits out the unused ticks. The finish callback therefore
 * fires at about the time a full run would have ended.
 */
using System.Collections;
using UnityEngine;

public class ProjectilePerform_DotDamageAndWaitFX : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        if (attr.AffectDelay != 0)
            yield return new WaitForSeconds(attr.AffectDelay);

        playHitSFX(resInfo);
        yield return dotDamageToWreck(resInfo, attr);

        attr.OnActFinish();
        attr.OnActFinish = () => { };
    }

    void playExplosionFX(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var hitPos = attr.Player.transform.position;

        var fxPrefab = resInfo.EndPerformFXPrefab;
        GameHost.PlayFX(fxPrefab, hitPos);
    }

    IEnumerator dotDamageToWreck(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var beast               = attr.Owner.GetComponent<Beast>();
        var isForceFinish       = false;
        // Counts the ticks not yet delivered; it drops only after a hit lands.
        var remainAffectCount   = attr.AffectCount;

        for (int i = 0; i < attr.AffectCount; i++)
        {
            if (beast.TargetWreck == null)
            {
                isForceFinish = true;
                break;
            }

            if (beast.TargetWreck.CurrentState == ePawnState.Battle_Death)
            {
                isForceFinish = true;
                break;
            }

            var hitPos = attr.Player.transform.position;

            playExplosionFX(resInfo, attr);

            var criRatio = -1f;
            if (beast.hasCriticalChance)
            {
                criRatio = attr.CriRatio;
            }

            var damageAmount        = GameHost.SendDamageToWreck(attr.AffectAmount, criRatio, hitPos);
            GameHost.RequestReward(attr.RewardChance, beast, beast.TargetWreck, damageAmount, hitPos);

            remainAffectCount--;

            yield return new WaitForSeconds(attr.AffectPeriod);
        }

        if (isForceFinish)
        {
            // E.g. count 5, period 0.4, and the target dies before the third hit: two hits are
            // done, 3 remain, so it waits 1.2 s. A run that completes normally skips this wait.
            yield return new WaitForSeconds(attr.AffectPeriod * remainAffectCount);
        }
    }
}
