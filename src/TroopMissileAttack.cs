/*
 * Fires a volley of missiles for a troop: one attack check, one shoot effect and sound, then one
 * missile per shot with a short kick-back between shots.
 */
using System;
using System.Collections;
using UnityEngine;

public class TroopMissileAttack : ITroopAttack
{
    private Troop owner;
    private TroopAttackAttr ownerAttr;

    private float oneShotDamage;

    private Action<bool> reboundTroop;
    private Action<FXDeactiveSelf> locusSortingOrder;

    public TroopMissileAttack(Troop _troop, float _oneShotDamage, Action<bool> _reboundTroop, Action<FXDeactiveSelf> _locusSortingOrder)
    {
        owner = _troop;
        ownerAttr = owner.Attr;
        reboundTroop = _reboundTroop;
        locusSortingOrder = _locusSortingOrder;
        oneShotDamage = _oneShotDamage;
        // The troop's power is split across the volley; for example, power 90 with 3 shots gives
        // 30 per missile.
        oneShotDamage /= ownerAttr.OneTimeAttackCount;
    }

    public IEnumerator ExecuteAttack()
    {
        // Checked once for the whole volley; once it passes, every missile in the volley is fired.
        var canAttack = GameHost.AttemptAttackToBeast(owner);
        if (canAttack == false)
        {
            yield break;
        }

        GameHost.Troop_GroundShootFXPool.PopObj(ownerAttr.FireSpawnPos);
        owner.PlayShootSound();

        for (int i = 0; i < ownerAttr.OneTimeAttackCount; i++)
        {
            reboundTroop(true);

            var randForce = UnityEngine.Random.Range(12f, 15f);
            var randHeight = UnityEngine.Random.Range(0.175f, 0.75f);
            var projectileAttr = GameHost.GameDB.GetProjectileAttr(eProjectileType.Troop_Missile);
            projectileAttr.AffectAmount = oneShotDamage;
            projectileAttr.Force = randForce;
            projectileAttr.Spread = UnityEngine.Random.Range(0f, 1f);
            // x is always -1, so missiles head left whatever the facing, with a random rise from
            // 0.175 to 0.75.
            projectileAttr.FireDir = new Vector2(-1, randHeight);

            GameHost.Troop_MissileProjectilePool.PopObj(owner.Attr.FireSpawnPos, projectileAttr);

            // One frame passes before the kick-back is undone, then 0.1 seconds before the next
            // missile.
            yield return null;
            reboundTroop(false);
            yield return new WaitForSeconds(0.10f);
        }
        yield return null;
    }
}
