/*
 * Immediately bursts probs and troops in an X range pivoted at its right on the owner. It then
 * damages the first wreck found there up to AffectCount times, AffectPeriod apart. Finally it
 * waits for the player's effect before calling the finish callback once and replacing it with a
 * no-op.
 */
using System.Collections;
using UnityEngine;

public class ProjectilePerform_DotDamageAnyTargetInGroundRange : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var ownerPosX = attr.Owner.transform.position.x;
        var rangeInfo = RangeCreator.GetRangeX(eRangePivot.Right, ownerPosX, attr.AffectRange);

        playHitSFX(resInfo);

        GameHost.BurstProbInRange(rangeInfo, false);
        GameHost.BurstTroopInRange(rangeInfo, true, false);

        yield return dotDamageToWreck(resInfo, attr, rangeInfo);

        yield return attr.Player.IsFXPlaying();

        attr.OnActFinish();
        attr.OnActFinish = () => { };
    }

    void playExplosionFX(ProjectileRes resInfo, ProjectileAttr attr, Vector3 fxPos)
    {
        GameHost.PlayFX(resInfo.EndPerformFXPrefab, fxPos);
    }

    IEnumerator dotDamageToWreck(ProjectileRes resInfo, ProjectileAttr attr, RangeXInfo rangeInfo)
    {
        // The wreck is chosen once. If none is in range, no damage is dealt, but the effect wait
        // and the finish callback still follow.
        var foundWreck = GameHost.BattleWreckGenerator.FindWreckInRange(rangeInfo.StartX, rangeInfo.EndX);
        if (foundWreck == null)
        {
            yield break;
        }

        for (int i = 0; i < attr.AffectCount; i++)
        {
            if (foundWreck == null)
                break;

            if (foundWreck.CurrentState == ePawnState.Battle_Death)
                break;

            var hitPos  = new Vector3();
            hitPos.x    = foundWreck.transform.position.x;
            // The effect's X tracks the wreck, while its Y tracks the projectile.
            hitPos.y    = attr.Player.transform.position.y;
            hitPos.z    = 0f;

            var ownerBeast = attr.Owner.GetComponent<Beast>();

            playExplosionFX(resInfo, attr, hitPos);

            var criRatio = -1f;
            // A critical is rolled on each tick from the owner's stat; e.g. a crit chance of 0.25
            // beats Random.value on about one tick in four.
            if (ownerBeast.Stat.CriChance > Random.value)
            {
                criRatio = attr.CriRatio;
            }

            var damageAmount = GameHost.SendDamageToWreck(attr.AffectAmount, criRatio, hitPos);
            GameHost.RequestReward(attr.RewardChance, ownerBeast, foundWreck, damageAmount, hitPos);

            yield return new WaitForSeconds(attr.AffectPeriod);
        }
    }
}
