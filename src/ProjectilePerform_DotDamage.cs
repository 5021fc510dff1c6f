/*
 * After an optional AffectDelay, damages the owner beast's current target wreck up to AffectCount
 * times, AffectPeriod apart, with an effect at the projectile on each hit. It then calls the
 * finish callback once and swaps it for a no-op.
 */
using System.Collections;
using UnityEngine;

public class ProjectilePerform_DotDamage : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        // A zero delay skips the wait entirely, so the first hit lands on the same frame.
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
        var beast = attr.Owner.GetComponent<Beast>();
        for (int i = 0; i < attr.AffectCount; i++)
        {
            // The target is read again on every tick, so a retarget or a death between ticks
            // changes or ends the sequence.
            if (beast.TargetWreck == null)
                break;

            if (beast.TargetWreck.CurrentState == ePawnState.Battle_Death)
                break;

            var hitPos = attr.Player.transform.position;

            playExplosionFX(resInfo, attr);

            var criRatio = -1f;
            if (beast.hasCriticalChance)
            {
                criRatio = attr.CriRatio;
            }

            var damageAmount    = GameHost.SendDamageToWreck(attr.AffectAmount, criRatio, hitPos);
            GameHost.RequestReward(attr.RewardChance, beast, beast.TargetWreck, damageAmount, hitPos);

            yield return new WaitForSeconds(attr.AffectPeriod);
        }
    }
}
