/*
 * After AffectDelay, bursts probs and troops in an X range pivoted at its right on the owner. It
 * then damages the first wreck found there up to AffectCount times, AffectPeriod apart. Finally it
 * waits for the player's effect to end, then calls the finish callback once and replaces it with a
 * no-op.
 */
using System.Collections;
using UnityEngine;

public class ProjectilePerform_DelayDotDamageAnyTargetInGroundRange : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        yield return new WaitForSeconds(attr.AffectDelay);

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
        // The wreck is picked once. If none is in range, no damage is dealt, but the effect wait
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

            // If the wreck dies partway through the sequence, the remaining hits are skipped.
            if (foundWreck.CurrentState == ePawnState.Battle_Death)
                break;

            var hitPos  = new Vector3();
            hitPos.x    = foundWreck.transform.position.x;
            // The effect's X follows the wreck, while its Y follows the projectile.
            hitPos.y    = attr.Player.transform.position.y;
            hitPos.z    = 0f;

            var ownerBeast = attr.Owner.GetComponent<Beast>();

            playExplosionFX(resInfo, attr, hitPos);

            // criRatio stays -1 unless the owner beast reports a critical chance.
            var criRatio = -1f;
            if (ownerBeast.hasCriticalChance)
            {
                criRatio = attr.CriRatio;
            }

            var damageAmount = GameHost.SendDamageToWreck(attr.AffectAmount, criRatio, hitPos);
            GameHost.RequestReward(attr.RewardChance, ownerBeast, foundWreck, damageAmount, hitPos);

            yield return new WaitForSeconds(attr.AffectPeriod);
        }
    }
}
