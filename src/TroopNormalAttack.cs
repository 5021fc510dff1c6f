/*
 * Fires a troop's shots one at a time. Each shot rechecks that an attack is allowed and shows
 * muzzle and trail effects. It then either damages the closest beast in range or explodes at a
 * random empty point, and the trail moves to where it landed. Each shot uses the troop's full
 * power, and shots are 0.1 seconds plus two frames apart.
 */
using System;
using System.Collections;
using UnityEngine;

public class TroopNormalAttack : ITroopAttack
{
    // references
    private int oneTimeAttackCnt;
    private Troop troop;
    private Transform fireSpawn;

    private Action<bool> reboundTroop;
    private Action<FXDeactiveSelf> locusSortingOrder;

    public TroopNormalAttack(Troop _troop, int _oneTimeAttackCnt, Transform _fireSpawn, Action<bool> _reboundTroop, Action<FXDeactiveSelf> _locusSortingOrder)
    {
        troop = _troop;
        oneTimeAttackCnt = _oneTimeAttackCnt;
        fireSpawn = _fireSpawn;
        reboundTroop = _reboundTroop;
        locusSortingOrder = _locusSortingOrder;
    }

    public IEnumerator ExecuteAttack()
    {
        for (int i = 0; i < oneTimeAttackCnt; i++)
        {
            // Checked before every shot, so a volley ends early as soon as an attack is refused.
            var canAttack = GameHost.AttemptAttackToBeast(troop);
            if (canAttack == false)
            {
                yield break;
            }

            reboundTroop(true);
            troop.PlayShootSound();
            var shootFX = playShootFX();
            flipShootFXByDir(shootFX);
            var locusFX = playShootLocusFX();
            locusSortingOrder(locusFX);

            // One frame passes between firing and resolving the hit, and another before the trail
            // is stopped.
            yield return null;

            // 적중여부에 따른 처리
            Vector2 hitPos = Vector2.zero;
            if (GameHost.IsHitSuccessByTroop())
            {
                hitPos = sendDamageToBeast();
            }
            else
            {
                hitPos = getRandomEmptySpace();
                playExplosionFXToEmptySpace(hitPos);
            }

            moveLocusFXToHitPos(locusFX, hitPos);

            yield return null;

            reboundTroop(false);
            locusFX.Stop();

            yield return new WaitForSeconds(0.10f);
        }
    }
    private FXDeactiveSelf playShootFX()
    {
        FXDeactiveSelf shootFX = null;

        if (troop.IsGroundRole)
        {
            shootFX = GameHost.Troop_GroundShootFXPool.PopObj(fireSpawn.position);
        }
        else
        {
            shootFX = GameHost.Troop_FlyShootFXPool.PopObj(fireSpawn.position);
        }

        return shootFX;
    }
    private void flipShootFXByDir(FXDeactiveSelf shootFX)
    {
        var shootFXScale = shootFX.transform.localScale;
        // The effect's x scale takes FaceDir.x, so a facing with negative x mirrors the flash.
        shootFXScale.x = troop.FaceDir.x;
        shootFX.transform.localScale = shootFXScale;
    }
    private FXDeactiveSelf playShootLocusFX()
    {
        FXDeactiveSelf locusFX = GameHost.TroopFireLocusFXPool.PopObj(fireSpawn.position);
        return locusFX;
    }
    private Vector3 getRandomEmptySpace()
    {
        float randPosY = 0.0f;
        float randPosX = 0.0f;
        // Misses land in front of the troop: ground shots 5 to 13 ahead and 6 to 9 up, fly shots
        // 10 to 18 ahead and up to 2.5 down.
        if (troop.IsGroundRole)
        {
            randPosY = UnityEngine.Random.Range(6f, 9f);
            randPosX = UnityEngine.Random.Range(5f, 13f);
        }
        else
        {
            randPosY = UnityEngine.Random.Range(-2.5f, 0f);
            randPosX = UnityEngine.Random.Range(10f, 18f);

        }

        var dir = troop.FaceDir.x;
        // For example, a ground troop facing left (x -1) firing from (0, 0) with offsets 8 and 7
        // lands at (-8, 7).
        var target = new Vector3(fireSpawn.position.x + (randPosX * dir), fireSpawn.position.y + randPosY);
        return target;
    }
    private Vector2 sendDamageToBeast()
    {
        var targetDamage = troop.Stat.Power;

        RangeXInfo attackrange;
        // Ground troops only hit beasts to their left; fly troops use the side they face.
        if (troop.IsGroundRole)
        {
            attackrange = troop.Attr.LeftAttackRange;
        }
        else
        {
            attackrange = troop.Attr.AttackRangeByLookAt;
        }

        // Returns where the damage landed, and the trail effect then moves there.
        var hitPos = GameHost.SendDamageToClosestAnyRoleBeast(attackrange, targetDamage);
        return hitPos;
    }
    private void playExplosionFXToEmptySpace(Vector3 emptySpace)
    {
        GameHost.TroopMissileShootFXPool.PopObj(emptySpace);
    }
    private void moveLocusFXToHitPos(FXDeactiveSelf locusFX, Vector3 hitPos)
    {
        locusFX.transform.position = hitPos;
    }
}
