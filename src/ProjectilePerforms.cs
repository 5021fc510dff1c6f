/*
 * Implements the impact stage of projectiles as ProjectilePerform coroutines that each receive a
 * ProjectileRes and a ProjectileAttr. Most build an x-range with RangeCreator.GetRangeX, look up
 * one Wreck with BattleWreckGenerator.FindWreckInRange, play hit effects, send damage through
 * GameHost and, when an owning Beast is involved, request a reward sized by the damage actually
 * dealt; two variants act on Beasts instead. Each ends by calling attr.OnActFinish, which runs the
 * player's stop handler, and then replaces it with an empty action so that handler is not invoked
 * a second time through this attr.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Meteor strike ending in damage over time; it runs with or without an owner, and only the owned
/// path allows crits or asks for rewards.
/// </summary>
public class ProjectilePerform_DotDamageInAllRangeBySupplyBoxMeteor : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        float targetPosX = attr.TargetPosition.x;
        RangeXInfo rangeInfo;
        // With an owner the range uses the Right pivot at the target x; without one it is centered
        // there. Both use AffectRange as the width.
        if( attr.Owner != null )
        {
            rangeInfo = RangeCreator.GetRangeX(eRangePivot.Right, targetPosX, attr.AffectRange);
        }
        else
        {
            rangeInfo = RangeCreator.GetRangeX(eRangePivot.Center, targetPosX, attr.AffectRange);
        }
        bool isRewardRequest = attr.Owner != null;
        // The burst calls request rewards only when an owner exists.
        GameHost.BurstProbInRange(rangeInfo, false, isRewardRequest);
        GameHost.BurstTroopInRange(rangeInfo, true, true, isRewardRequest);

        // Ticks finish first, then the FX is awaited, so OnActFinish fires only after both.
        yield return dotDamageToWreck(resInfo, attr, rangeInfo);

        yield return attr.Player.IsFXPlaying();

        attr.OnActFinish();
        attr.OnActFinish = new Action(() => { });
    }

    /// <summary>
    /// Looks up the wreck once, then hits that same wreck AffectCount times, AffectPeriod seconds
    /// apart, stopping early once it reaches Battle_Death. With AffectCount 3 and AffectPeriod 0.5,
    /// hits land at 0, 0.5 and 1.0 s and the routine returns at 1.5 s, since it also waits after
    /// the last hit. No wreck in range means no ticks.
    /// </summary>
    private IEnumerator dotDamageToWreck(ProjectileRes resInfo, ProjectileAttr attr, RangeXInfo rangeInfo)
    {
        Wreck foundWreck = GameHost.BattleWreckGenerator.FindWreckInRange(rangeInfo.StartX, rangeInfo.EndX);
        if (foundWreck == null)
            yield break;

        if (attr.Owner != null)
        {
            // Expects the owner to carry a Beast; each tick requests a reward sized by the damage
            // returned from SendDamageToWreck.
            Beast ownerBeast = attr.Owner.GetComponent<Beast>();
            for (int i = 0; i < attr.AffectCount; i++)
            {
                if (foundWreck.CurrentState == ePawnState.Battle_Death)
                    break;

                Vector3 hitPos = foundWreck.transform.position;
                GameHost.BuildingDmgFXPool.PopObj(hitPos);
                playHitSFX(resInfo);

                float criRatio = -1;
                if (ownerBeast.hasCriticalChance)
                    criRatio = attr.CriRatio;

                float damageAmount = GameHost.SendDamageToWreck(attr.AffectAmount, criRatio, hitPos);
                GameHost.RequestReward(attr.RewardChance, ownerBeast, foundWreck
                                        , damageAmount, hitPos);
                yield return new WaitForSeconds(attr.AffectPeriod);
            }
        }
        else
        {
            for (int i = 0; i < attr.AffectCount; i++)
            {
                if (foundWreck.CurrentState == ePawnState.Battle_Death)
                    break;

                playHitSFX(resInfo);
                Vector3 hitPos = foundWreck.transform.position;
                GameHost.BuildingDmgFXPool.PopObj(hitPos);
                // Ownerless ticks pass -1 for crits plus an extra true flag, and request no
                // reward.
                GameHost.SendDamageToWreck(attr.AffectAmount, -1, hitPos, true);
                yield return new WaitForSeconds(attr.AffectPeriod);
            }
        }
    }
}

/// <summary>
/// Damage over time that follows the owner's current target rather than a wreck found by range;
/// Owner must be set, since its position and Beast component are read on every call.
/// </summary>
public class ProjectilePerform_DotDamageInGroundRange : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        float ownerPosX = attr.Owner.transform.position.x;
        float targetWreckPosX = attr.TargetPosition.x;
        // The range is anchored at the owner with a width equal to the target's offset from it:
        // owner at x 10 and target at x 25 give GetRangeX(Right, 10, 15).
        RangeXInfo rangeInfo = RangeCreator.GetRangeX(eRangePivot.Right, ownerPosX, targetWreckPosX - ownerPosX);

        playHitSFX(resInfo);
        // Props and troops in that range are burst once, before any damage tick, without the
        // reward flag.
        GameHost.BurstProbInRange(rangeInfo, false);
        GameHost.BurstTroopInRange(rangeInfo, true, false);

        yield return dotDamageToWreck(resInfo, attr);

        yield return attr.Player.IsFXPlaying();

        attr.OnActFinish();
        attr.OnActFinish = new Action(() => { });
    }

    private void playExplosionFX(ProjectileRes resInfo, ProjectileAttr attr, Vector3 fxPos)
    {
        GameHost.PlayFX(resInfo.EndPerformFXPrefab, fxPos);
    }

    /// <summary>
    /// Re-reads beast.TargetWreck every tick, so if the beast switches target between ticks the
    /// later hits land on the new one; the loop ends when there is no target or it is dead. Each
    /// hit plays EndPerformFXPrefab at the wreck.
    /// </summary>
    private IEnumerator dotDamageToWreck(ProjectileRes resInfo, ProjectileAttr attr)
    {
        Beast beast = attr.Owner.GetComponent<Beast>();
        {
            for (int i = 0; i < attr.AffectCount; i++)
            {
                if (beast.TargetWreck == null)
                    break;

                if (beast.TargetWreck.CurrentState == ePawnState.Battle_Death)
                    break;

                Vector3 hitPos = beast.TargetWreck.transform.position;
                playExplosionFX(resInfo, attr, hitPos);

                float criRatio = -1;
                if (beast.hasCriticalChance)
                    criRatio = attr.CriRatio;

                float damageAmount = GameHost.SendDamageToWreck(attr.AffectAmount, criRatio, hitPos);
                GameHost.RequestReward(attr.RewardChance, beast, beast.TargetWreck
                                        , damageAmount, hitPos);
                yield return new WaitForSeconds(attr.AffectPeriod);
            }
        }
        yield break;
    }
}

/// <summary>
/// Single hit on the wreck FindWreckInRange returns within AffectRange around the projectile, with
/// the explosion placed 2 units left of that wreck.
/// </summary>
public class ProjectilePerform_OneShotDamage : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        // Finishes in the same frame; the player's FX is not awaited.
        var rangeInfo = RangeCreator.GetRangeX(eRangePivot.Center, attr.Player.transform.position.x, attr.AffectRange);
        sendDamageToWreckInRange(attr, resInfo, rangeInfo);
        attr.OnActFinish();
        attr.OnActFinish = new Action(() => { });
        yield break;
    }

    private void playExplosionFX(ProjectileAttr attr, ProjectileRes resInfo, Vector3 fxPos)
    {
        GameHost.PlayFX(resInfo.EndPerformFXPrefab, fxPos);
    }

    private void sendDamageToWreckInRange(ProjectileAttr attr, ProjectileRes resInfo, RangeXInfo rangeInfo)
    {
        var wreckGen = GameHost.BattleWreckGenerator;
        float damageAmount = attr.AffectAmount;

        var foundWreck = wreckGen.FindWreckInRange(rangeInfo.StartX, rangeInfo.EndX);
        if (foundWreck != null)
        {
            // Owner is read only when a wreck is found, so a shot that finds nothing never touches
            // it.
            Beast beast = attr.Owner.GetComponent<Beast>();

            float criRatio = -1;
            if (beast.hasCriticalChance)
                criRatio = attr.CriRatio;

            Vector3 hitPos = attr.Player.transform.position;
            // Keeps the projectile's y and z but moves x 2 units left of the wreck: a wreck at x
            // 30 gives the effect and hit point at x 28.
            hitPos.x = foundWreck.transform.position.x - 2.0f;
            playExplosionFX(attr, resInfo, hitPos);
            playHitSFX(resInfo);

            float finalDamage = GameHost.SendDamageToWreck(foundWreck, hitPos, damageAmount, criRatio);
            GameHost.RequestReward(attr.RewardChance, beast, foundWreck, finalDamage, hitPos);
        }
    }
}

/// <summary>
/// The explosion and sound play at the projectile even when no wreck is in range, and OnActFinish
/// waits until the player's FX stops.
/// </summary>
public class ProjectilePerform_OneShotDamageAndWaitFX : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var rangeInfo = RangeCreator.GetRangeX(eRangePivot.Center, attr.Player.transform.position.x, attr.AffectRange);
        sendDamageToWreckInRange(attr, rangeInfo);
        playExplosionFX(resInfo, attr);
        playHitSFX(resInfo);

        // Holding the finish here keeps the stop handler from halting the FX early.
        yield return attr.Player.IsFXPlaying();

        attr.OnActFinish();
        attr.OnActFinish = new Action(() => { });
        yield break;
    }

    private void playExplosionFX(ProjectileRes resInfo, ProjectileAttr attr)
    {
        Vector3 fxPos = attr.Player.transform.position;
        GameHost.PlayFX(resInfo.EndPerformFXPrefab, fxPos);
    }

    private void sendDamageToWreckInRange(ProjectileAttr attr, RangeXInfo rangeInfo)
    {
        var wreckGen = GameHost.BattleWreckGenerator;
        float damageAmount = attr.AffectAmount;

        Wreck foundWreck = wreckGen.FindWreckInRange(rangeInfo.StartX, rangeInfo.EndX);
        if (foundWreck != null)
        {
            Vector3 hitPos = attr.Player.transform.position;
            Beast beast = attr.Owner.GetComponent<Beast>();

            float criRatio = -1;
            if (beast.hasCriticalChance)
                criRatio = attr.CriRatio;

            float finalDamage = GameHost.SendDamageToWreck(foundWreck, hitPos, damageAmount, criRatio);
            GameHost.RequestReward(attr.RewardChance, beast, foundWreck, finalDamage, hitPos);
        }
    }
}

/// <summary>
/// Owner is never read: crits go out as -1 with the extra true flag, and no reward is requested.
/// </summary>
public class ProjectilePerform_OneShotDamageByAttacker : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var rangeInfo = RangeCreator.GetRangeX(eRangePivot.Center, attr.Player.transform.position.x, attr.AffectRange);
        // Effect and sound come before the range lookup, so they play even when no wreck is found.
        playExplosionFX(resInfo, attr);
        playHitSFX(resInfo);
        sendDamageToWreckInRange(attr, rangeInfo);
        attr.OnActFinish();
        attr.OnActFinish = new Action(() => { });
        yield break;
    }

    private void playExplosionFX(ProjectileRes resInfo, ProjectileAttr attr)
    {
        Vector3 fxPos = attr.Player.transform.position;
        GameHost.BuildingDmgFXPool.PopObj(fxPos);
    }

    private void sendDamageToWreckInRange(ProjectileAttr attr, RangeXInfo rangeInfo)
    {
        var wreckGen = GameHost.BattleWreckGenerator;
        float damageAmount = attr.AffectAmount;
        float criRatio = attr.CriRatio;

        Wreck foundWreck = wreckGen.FindWreckInRange(rangeInfo.StartX, rangeInfo.EndX);
        if (foundWreck != null)
        {
            Vector3 fxPos = attr.Player.transform.position;
            GameHost.SendDamageToWreck(foundWreck, fxPos, damageAmount, -1, true);
        }
    }
}

/// <summary>
/// Normal-attack hit that passes attr.CriRatio straight through without checking hasCriticalChance
/// and places its effect by the wreck's own hit offset; ExtraExecutePerform is the ground landing
/// that deals no damage.
/// </summary>
public class ProjectilePerform_OneShotDamageByBeastNormalAttack : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        RangeXInfo rangeInfo = RangeCreator.GetRangeX(eRangePivot.Center, attr.Player.transform.position.x, attr.AffectRange);
        sendDamageToWreckInRange(attr, resInfo, rangeInfo);
        attr.OnActFinish();
        attr.OnActFinish = new Action(() => { });
        yield break;
    }

    private void sendDamageToWreckInRange(ProjectileAttr attr, ProjectileRes res, RangeXInfo rangeInfo)
    {
        var wreckGen = GameHost.BattleWreckGenerator;
        float damageAmount = attr.AffectAmount;
        float criRatio = attr.CriRatio;

        Wreck foundWreck = wreckGen.FindWreckInRange(rangeInfo.StartX, rangeInfo.EndX);
        if (foundWreck != null)
        {
            // Starts from TargetPosition.x and subtracts the wreck's offset for that point: target
            // 40 with an offset of 3 gives a hit at x 37, with y and z from the projectile.
            Vector3 hitPos = attr.Player.transform.position;
            hitPos.x = attr.TargetPosition.x;

            float wreckHiftPosX = foundWreck.GetHitPosOffsetX(hitPos);
            hitPos.x -= wreckHiftPosX;
            // The owner must carry a Beast here; it is used only for the reward request.
            Beast beast = attr.Owner.GetComponent<Beast>();
            playHitFX(hitPos, foundWreck);
            playHitSFX(res);

            float finalDamage = GameHost.SendDamageToWreck(foundWreck, hitPos, damageAmount, criRatio);
            GameHost.RequestReward(attr.RewardChance, beast, foundWreck, finalDamage, hitPos);
        }
    }

    /// <summary>
    /// Boss status is checked before rock type, so a boss that is also rock type uses the building
    /// pool, as does any wreck that is neither.
    /// </summary>
    private void playHitFX(Vector3 fxPos, Wreck wreck)
    {
        if (wreck.AreYouBoss)
        {
            GameHost.WreckDamagedByBuildingTypePool.PopObj(fxPos);
            return;
        }
        else if (wreck.AreYouRockType)
        {
            GameHost.WreckDamagedByRockTypePool.PopObj(fxPos);
            return;
        }
        GameHost.WreckDamagedByBuildingTypePool.PopObj(fxPos);
    }

    /// <summary>
    /// Plays the ground effect and finishes without looking up or damaging any wreck.
    /// </summary>
    public override IEnumerator ExtraExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        playGroundHitFX(attr);
        playGroundHitSFX();
        attr.OnActFinish();
        attr.OnActFinish = new Action(() => { });
        yield break;
    }

    /// <summary>
    /// Every branch, including a null owner or a missing Beast, pops BeastProjectileDropFXPool at
    /// the projectile, so the effect does not vary with NormalProjectileType.
    /// </summary>
    private void playGroundHitFX(ProjectileAttr attr)
    {
        Vector3 fxPos = attr.Player.transform.position;
        if(attr.Owner != null)
        {
            Beast beast = attr.Owner.GetComponent<Beast>();
            if(beast != null)
            {
                if(beast.PlayStat.NormalProjectileType == eBeastNormalProjectileType.Normal)
                    GameHost.BeastProjectileDropFXPool.PopObj(fxPos);
                else if (beast.PlayStat.NormalProjectileType == eBeastNormalProjectileType.Poison)
                    GameHost.BeastProjectileDropFXPool.PopObj(fxPos);
                else if (beast.PlayStat.NormalProjectileType == eBeastNormalProjectileType.Wind)
                    GameHost.BeastProjectileDropFXPool.PopObj(fxPos);
                else if (beast.PlayStat.NormalProjectileType == eBeastNormalProjectileType.Laser)
                    GameHost.BeastProjectileDropFXPool.PopObj(fxPos);
                else if (beast.PlayStat.NormalProjectileType == eBeastNormalProjectileType.Fire)
                    GameHost.BeastProjectileDropFXPool.PopObj(fxPos);
                else if (beast.PlayStat.NormalProjectileType == eBeastNormalProjectileType.Energy)
                    GameHost.BeastProjectileDropFXPool.PopObj(fxPos);
                else
                    GameHost.BeastProjectileDropFXPool.PopObj(fxPos);
                return;
            }
        }

        GameHost.BeastProjectileDropFXPool.PopObj(fxPos);
    }

    private void playGroundHitSFX()
    {
    }
}

/// <summary>
/// Same steps as ProjectilePerform_OneShotDamage: one wreck, effect and hit 2 units left of it,
/// crits only if the owner allows them, then an immediate finish.
/// </summary>
public class ProjectilePerform_OneShotDamageByThrowSkill : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var rangeInfo = RangeCreator.GetRangeX(eRangePivot.Center, attr.Player.transform.position.x, attr.AffectRange);
        sendDamageToWreckInRange(attr, resInfo, rangeInfo);
        attr.OnActFinish();
        attr.OnActFinish = new Action(() => { });
        yield break;
    }

    private void playExplosionFX(ProjectileAttr attr, ProjectileRes resInfo, Vector3 fxPos)
    {
        GameHost.PlayFX(resInfo.EndPerformFXPrefab, fxPos);
    }

    private void sendDamageToWreckInRange(ProjectileAttr attr, ProjectileRes resInfo, RangeXInfo rangeInfo)
    {
        var wreckGen = GameHost.BattleWreckGenerator;
        float damageAmount = attr.AffectAmount;

        Wreck foundWreck = wreckGen.FindWreckInRange(rangeInfo.StartX, rangeInfo.EndX);
        if (foundWreck != null)
        {
            Beast beast = attr.Owner.GetComponent<Beast>();

            float criRatio = -1;
            if (beast.hasCriticalChance)
                criRatio = attr.CriRatio;

            Vector3 hitPos = attr.Player.transform.position;
            hitPos.x = foundWreck.transform.position.x - 2.0f;
            playExplosionFX(attr, resInfo, hitPos);
            playHitSFX(resInfo);

            float finalDamage = GameHost.SendDamageToWreck(foundWreck, hitPos, damageAmount, criRatio);
            GameHost.RequestReward(attr.RewardChance, beast, foundWreck, finalDamage, hitPos);
        }
    }
}

/// <summary>
/// Area explosion at the projectile that bursts props and troops in range, then damages the one
/// wreck FindWreckInRange returns, at that wreck's position.
/// </summary>
public class ProjectilePerform_OneShotDamageInRange : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        RangeXInfo rangeInfo = RangeCreator.GetRangeX(eRangePivot.Center, attr.Player.transform.position.x, attr.AffectRange);

        playExplosionFX(resInfo, attr);
        // The burst calls run whether or not a wreck is found.
        GameHost.BurstProbInRange(rangeInfo, false);
        GameHost.BurstTroopInRange(rangeInfo, true, false);
        sendDamageToWreckInRange(attr, rangeInfo);

        attr.OnActFinish();
        attr.OnActFinish = new Action(() => { });
        yield break;
    }

    private void playExplosionFX(ProjectileRes resInfo, ProjectileAttr attr)
    {
        Vector3 fxPos = attr.Player.transform.position;
        GameHost.PlayFX(resInfo.EndPerformFXPrefab, fxPos);
    }

    private void sendDamageToWreckInRange(ProjectileAttr attr, RangeXInfo rangeInfo)
    {
        var wreckGen = GameHost.BattleWreckGenerator;
        float damageAmount = attr.AffectAmount;

        Wreck foundWreck = wreckGen.FindWreckInRange(rangeInfo.StartX, rangeInfo.EndX);
        if (foundWreck != null)
        {
            Vector3 hitPos = foundWreck.transform.position;

            // Without an owner the wreck still takes damage, but with crits off and no reward.
            if (attr.Owner != null)
            {
                Beast beast = attr.Owner.GetComponent<Beast>();

                float criRatio = -1;
                if (beast.hasCriticalChance)
                    criRatio = attr.CriRatio;

                float finalDamage = GameHost.SendDamageToWreck(foundWreck, hitPos, damageAmount, criRatio);
                GameHost.RequestReward(attr.RewardChance, beast, foundWreck, finalDamage, hitPos);
            }
            else
            {
                GameHost.SendDamageToWreck(foundWreck, hitPos, damageAmount, -1);
            }
        }
    }
}

/// <summary>
/// Bursts the range, then damages one wreck with crits off, the extra true flag and no reward;
/// Owner is never read.
/// </summary>
public class ProjectilePerform_OneShotDamageInRangeByDropFire : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        RangeXInfo rangeInfo = RangeCreator.GetRangeX(eRangePivot.Center, attr.Player.transform.position.x, attr.AffectRange);

        playExplosionFX(resInfo, attr);
        GameHost.BurstProbInRange(rangeInfo, false);
        GameHost.BurstTroopInRange(rangeInfo, true, false);
        sendDamageToWreckInRange(attr, rangeInfo);

        attr.OnActFinish();
        attr.OnActFinish = new Action(() => { });
        yield break;
    }

    private void playExplosionFX(ProjectileRes resInfo, ProjectileAttr attr)
    {
        Vector3 fxPos = attr.Player.transform.position;
        GameHost.PlayFX(resInfo.EndPerformFXPrefab, fxPos);
    }

    private void sendDamageToWreckInRange(ProjectileAttr attr, RangeXInfo rangeInfo)
    {
        var wreckGen = GameHost.BattleWreckGenerator;
        float damageAmount = attr.AffectAmount;

        Wreck foundWreck = wreckGen.FindWreckInRange(rangeInfo.StartX, rangeInfo.EndX);
        if (foundWreck != null)
        {
            Vector3 hitPos = foundWreck.transform.position;
            // Raises the hit point 2.5 units above the wreck: a wreck at y 1 is hit at y 3.5.
            hitPos.y = hitPos.y + 2.5f;

            GameHost.SendDamageToWreck(foundWreck, hitPos, damageAmount, -1.0f, true);
        }
    }
}

/// <summary>
/// Bursts the range first; the explosion effect plays only when a wreck is found, at the adjusted
/// hit point.
/// </summary>
public class ProjectilePerform_OneShotDamageInRangeByThrowSkill : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        RangeXInfo rangeInfo = RangeCreator.GetRangeX(eRangePivot.Center, attr.Player.transform.position.x, attr.AffectRange);
        GameHost.BurstProbInRange(rangeInfo, false);
        GameHost.BurstTroopInRange(rangeInfo, true, false);
        sendDamageToWreckInRange(attr, resInfo, rangeInfo);
        attr.OnActFinish();
        attr.OnActFinish = new Action(() => { });
        yield break;
    }

    private void playExplosionFX(ProjectileRes resInfo, ProjectileAttr attr, Vector3 fxPos)
    {
        GameHost.PlayFX(resInfo.EndPerformFXPrefab, fxPos);
    }

    private void sendDamageToWreckInRange(ProjectileAttr attr, ProjectileRes res, RangeXInfo rangeInfo)
    {
        var wreckGen = GameHost.BattleWreckGenerator;
        float damageAmount = attr.AffectAmount;

        Wreck foundWreck = wreckGen.FindWreckInRange(rangeInfo.StartX, rangeInfo.EndX);
        if (foundWreck != null)
        {
            Vector3 hitPos = foundWreck.transform.position;
            // x is 2 units left of the wreck and y is 2 below the projectile: a wreck at (30, 1)
            // and a projectile at y 6 give (28, 4), with z from the wreck.
            hitPos.x -= 2.0f;
            hitPos.y = attr.Player.transform.position.y - 2.0f;

            if (attr.Owner != null)
            {
                Beast beast = attr.Owner.GetComponent<Beast>();

                float criRatio = -1;
                if (beast.hasCriticalChance)
                    criRatio = attr.CriRatio;

                playExplosionFX(res, attr, hitPos);

                float finalDamage = GameHost.SendDamageToWreck(foundWreck, hitPos, damageAmount, criRatio);
                GameHost.RequestReward(attr.RewardChance, beast, foundWreck, finalDamage, hitPos);
            }
            else
            {
                playExplosionFX(res, attr, hitPos);
                GameHost.SendDamageToWreck(foundWreck, hitPos, damageAmount, -1);
            }
        }
    }
}

/// <summary>
/// Hits the closest Beast in AffectRange around the projectile rather than a wreck.
/// </summary>
public class ProjectilePerform_OneShotDamageToBeast : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        Vector3 projectilePos = attr.Player.transform.position;
        var rangeInfo = RangeCreator.GetRangeX(eRangePivot.Center, projectilePos.x, attr.AffectRange);
        Beast foundBeast = GameHost.BattleBeastGenerator.Finder.FindClosestBeast(rangeInfo.StartX, rangeInfo.EndX);

        // If no creature is in range, OnActFinish is called at once, with no damage and no end
        // effect.
        if (foundBeast != null)
        {
            GameHost.SendDamageToBeast(foundBeast, attr.AffectAmount, (UnityEngine.Vector2)projectilePos, true);
            // The end effect appears 0.5 s after the damage, at the position captured before the
            // wait, even if the projectile has moved since.
            yield return new WaitForSeconds(0.5f);
            GameHost.PlayFX(resInfo.EndPerformFXPrefab, projectilePos);
        }
        attr.OnActFinish();
        attr.OnActFinish = new Action(() => { });
    }
}

/// <summary>
/// Heals each Beast the finder returns within AffectRange around the projectile by AffectAmount,
/// then holds the finish for a fixed 1.9 s instead of awaiting the player's FX.
/// </summary>
public class ProjectilePerform_OneShotHealInRange : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        playHealExplosionFX(resInfo, attr);
        healBeastInRange(resInfo, attr);

        yield return new WaitForSeconds(1.9f);
        
        attr.OnActFinish();
        attr.OnActFinish = new Action(() => { });
    }

    private void playHealExplosionFX(ProjectileRes resInfo, ProjectileAttr attr)
    {
        Vector3 fxPos = attr.Player.transform.position;
        // The heal explosion comes from a pool rather than from the resource's EndPerformFXPrefab.
        GameHost.SupportFireHealInRageFXPool.PopObj(fxPos);
    }

    private void healBeastInRange(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var rangeInfo = RangeCreator.GetRangeX(eRangePivot.Center, attr.Player.transform.position.x, attr.AffectRange);
        float healAmount = attr.AffectAmount;

        // Empty callback passed to HealToBeast, so nothing extra happens through it.
        Action<Vector3, Transform> postSpawnedFx = (fxPos, parent) => { };

        Beast[] foundBeasts = GameHost.BattleBeastGenerator.Finder.FindBeastsInRange(rangeInfo.StartX, rangeInfo.EndX);

        // A null result is skipped, and an empty array heals nobody.
        if (foundBeasts != null)
        {
            for (int i = 0; i < foundBeasts.Length; i++)
            {
                GameHost.HealToBeast(foundBeasts[i], healAmount, postSpawnedFx);
            }
        }
    }
}
