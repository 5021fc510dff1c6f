/*
 * Waits AffectPeriod, then plays the end effect at the projectile and bursts probs and troops in
 * an X range centered on it. It hits the first wreck found in that range once. Afterward it waits
 * for the player's effect before calling the finish callback once and replacing it with a no-op.
 */
using System.Collections;
using UnityEngine;

public class ProjectilePerform_DelayOneShotDamageInRange : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        // The delay here uses AffectPeriod, not AffectDelay.
        yield return new WaitForSeconds(attr.AffectPeriod);

        var rangeInfo = RangeCreator.GetRangeX(eRangePivot.Center, attr.Player.transform.position.x, attr.AffectRange);

        playExplosionFX(resInfo, attr);

        GameHost.BurstProbInRange(rangeInfo, false);
        // Flying troops are also burst here, unlike the other range performs.
        GameHost.BurstTroopInRange(rangeInfo, true, true);

        sendDamageToWreckInRange(attr, rangeInfo);

        yield return attr.Player.IsFXPlaying();

        attr.OnActFinish();
        attr.OnActFinish = () => { };
    }

    void playExplosionFX(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var hitPos  = attr.Player.transform.position;

        var fxPrefab = resInfo.EndPerformFXPrefab;
        GameHost.PlayFX(fxPrefab, hitPos);
    }

    void sendDamageToWreckInRange(ProjectileAttr attr, RangeXInfo rangeInfo)
    {
        var generator       = GameHost.BattleWreckGenerator;
        var damageAmount    = attr.AffectAmount;
        var foundWreck      = generator.FindWreckInRange(rangeInfo.StartX, rangeInfo.EndX);
        if (foundWreck != null)
        {
            var hitPos      = foundWreck.transform.position;
            var foundBeast  = attr.Owner.GetComponent<Beast>();

            var criRatio = -1f;
            if (foundBeast.hasCriticalChance)
            {
                criRatio = attr.CriRatio;
            }

            // The reward request uses the damage reported back, not the base amount.
            var causedDamageAmount = GameHost.SendDamageToWreck(foundWreck, hitPos, damageAmount, criRatio);
            GameHost.RequestReward(attr.RewardChance, foundBeast, foundWreck, causedDamageAmount, hitPos);
        }
    }
}
