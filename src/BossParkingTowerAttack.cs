/*
 * Runs the parking tower boss's two ranged attacks. Initialize builds one LaunchInfo per launcher
 * enum value. It reads each spawn position from the boss fire spawns by the enum's integer value
 * and splits attack power across the launchers. The boss runs the two fire methods as coroutines.
 * FirstAndSecondFloorFire finds a target, shows a shot trail, and then either damages a beast or
 * explodes at a random empty spot. ThirdFloorFire fires a burst of missile projectiles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossParkingTowerAttack {
    // 1, 2층 대응 오브젝트 풀
    private DeactiveFXPool normalShootFXPool;
    private DeactiveFXPool normalShootLocusFXPool;

    // 3층 대응 오브젝트 풀
    private DeactiveFXPool missileShootFXPool;


    /// <summary>
    /// Filled once in Initialize; a launcher missing here makes the fire coroutines throw on
    /// lookup.
    /// </summary>
    private Dictionary<eBossParkingTowerLauncher, LaunchInfo> launchInfos;


    public BossParkingTowerAttack() {
    }

    public void Initialize(BossFireSpawn bossFireSpawn, float bossAttackDetectDist, float bossAttackPower) {
        // FX 오브젝트 풀 참조
        normalShootFXPool = GameHost.Troop_GroundShootFXPool;
        normalShootLocusFXPool = GameHost.TroopFireLocusFXPool;
        missileShootFXPool = GameHost.TroopMissileShootFXPool;

        // 인덱스에 따른 정보 세팅 (스폰 포지션, 범위 ...)
        launchInfos = new Dictionary<eBossParkingTowerLauncher, LaunchInfo>(bossFireSpawn.BindFireSpawns.Count);

        Array launcherTypes = Enum.GetValues(typeof(eBossParkingTowerLauncher));
        foreach (eBossParkingTowerLauncher launcherType in launcherTypes) {
            int typeIndex = (int) launcherType;
            // bossFireSpawn needs an entry at every launcher's integer value.
            LaunchInfo newInfo = new LaunchInfo(launcherType, bossFireSpawn[typeIndex], bossAttackDetectDist, bossAttackPower);
            launchInfos.Add(launcherType, newInfo);
        }
    }

    private class LaunchInfo {
        private readonly int LAUNCHER_COUNT = 6;
        private readonly int MISSILE_SHOOT_COUNT = 6;


        public LaunchInfo(eBossParkingTowerLauncher launcherType, Vector3 pos, float detectDist, float bossAttackAmount) {
            FireSpawnPos = pos;
            DetectDist = detectDist;
            Range = RangeCreator.GetRangeX(eRangePivot.Left, FireSpawnPos.x, DetectDist);
            // Each of the six launchers gets a sixth of the boss power, e.g. 360 gives 60.
            Power = bossAttackAmount / LAUNCHER_COUNT;

            OneTimeAttackCount = 1;

            if (launcherType == eBossParkingTowerLauncher.FirstFloor1 ||
                launcherType == eBossParkingTowerLauncher.FirstFloor2) {
                // First-floor launchers target only ground beasts and hit the closest;
                // second-floor launchers search any beast and damage a random one.
                FindBeast = GameHost.IsFoundClosestGroundBeastInRange;
                SendDamageToBeast = GameHost.SendDamageToClosestGroundBeast;
            }
            else if (launcherType == eBossParkingTowerLauncher.SecondFloor1 ||
                     launcherType == eBossParkingTowerLauncher.SecondFloor2) {
                FindBeast = GameHost.IsFoundClosestBeastInRange;
                SendDamageToBeast = GameHost.SendDamageToRandomBeast;
            }
            else {
                // 3층은 공격 대상을 탐색하지 않는다.
                FindBeast = null;

                // 3층은 데미지가 주어지는 대상이 정해져있지 않다.
                SendDamageToBeast = null;

                // 3층은 미사일을 여러번 쏘기 때문에 실제 데미지는 1/6으로 들어간다.
                Power /= MISSILE_SHOOT_COUNT;

                OneTimeAttackCount = MISSILE_SHOOT_COUNT;
            }
        }

        public Vector3 FireSpawnPos { get; private set; }
        public float DetectDist { get; private set; }
        public RangeXInfo Range { get; private set; }
        public float Power { get; private set; }
        public Func<RangeXInfo, bool> FindBeast { get; private set; }
        public Func<RangeXInfo, float, Vector2> SendDamageToBeast { get; private set; }
        public int OneTimeAttackCount { get; private set; }
    }

    // Activate는 보스 클래스에서 한다.
    // 따라서 리턴값이 IEnumerator 형태들이다.
    public IEnumerator FirstAndSecondFloorFire(eBossParkingTowerLauncher floorLauncher) {
        // 여러 보스로 테스트 해보면 조금의 시간차이로 비슷하지만
        // 한번에 나오는 것을 방지하기 위해 딜레이를 준다.
        yield return randomDelayTime(0.1f, 0.7f);

        // Call only for first- or second-floor launchers, because third-floor entries have a null
        // FindBeast.
        LaunchInfo launchInfo = launchInfos[floorLauncher];

        bool hasFoundGroundTarget = launchInfo.FindBeast(launchInfo.Range);

        if (!hasFoundGroundTarget) {
            // 아무것도 못 찾았으면 바로 끝낸다.
            yield break;
        }

        FXDeactiveSelf locusFX = playNormalShootAndLocusFX(launchInfo.FireSpawnPos);


        playFirstAndSecondFloorSFX();

        // The shot and trail effects get one frame at the launcher before the trail moves to the
        // hit point.
        yield return null;

        Vector2 hitPos = Vector2.zero;

        // On a miss no damage is sent, but the trail still ends at a random empty spot marked by a
        // missile explosion.
        if (GameHost.IsHitSuccessByTroop()) {
            hitPos = launchInfo.SendDamageToBeast(launchInfo.Range, launchInfo.Power);
        }
        else {
            hitPos = getRandomEmptySpace(launchInfo);
            playExplosionFXToEmptySpace(hitPos);
        }

        moveLocusFXToHitPos(locusFX, hitPos);

        yield return null;
        locusFX.Stop();

        yield return new WaitForSeconds(0.1f);
    }

    private FXDeactiveSelf playNormalShootAndLocusFX(Vector3 spawnPos) {
        normalShootFXPool.PopObj(spawnPos);

        // locus 이펙트를 가져와서 발사 위치에 둔다.
        var locusFX = normalShootLocusFXPool.PopObj(spawnPos);

        return locusFX;
    }

    private void playFirstAndSecondFloorSFX() {
        // The integer overload of Random.Range excludes its maximum, so the suffix is 1, 2 or 3.
        string soundKey = "Boss_400_Skill1_0" + UnityEngine.Random.Range(1, 4);
        GameHost.PlaySFX(eSFX_Priority.Normal, soundKey);
    }

    private Vector3 getRandomEmptySpace(LaunchInfo launchInfo) {
        // 비어있는 공간이 선택됨 보스가 있는 곳을 기준으로 계산된다.
        float xVal = UnityEngine.Random.Range(5f, 13f);
        float yVal = UnityEngine.Random.Range(6f, 9f);
        // Lies 5 to 13 left of and 6 to 9 above the launcher, with z at 0; from (20, 2) it falls
        // in x 7–15, y 8–11.
        Vector3 emptySpace = new Vector3(launchInfo.FireSpawnPos.x - (xVal), launchInfo.FireSpawnPos.y + yVal);

        return emptySpace;
    }

    private void playExplosionFXToEmptySpace(Vector3 emptySpace) {
        missileShootFXPool.PopObj(emptySpace);
    }

    private void moveLocusFXToHitPos(FXDeactiveSelf locusFX, Vector3 hitPos) {
        locusFX.transform.position = hitPos;
    }


    public IEnumerator ThirdFloorFire(eBossParkingTowerLauncher floorLauncher) {
        yield return randomDelayTime(0.5f, 1.0f);

        LaunchInfo launchInfo = launchInfos[floorLauncher];

        playShootExpFX(launchInfo);

        playMissileLauncherShootSFX();

        // For third-floor launchers this fires six missiles 0.1 s apart.
        for (int iLoop = 0; iLoop < launchInfo.OneTimeAttackCount; iLoop++) {
            // 발사
            shootMissile(launchInfo);
            yield return new WaitForSeconds(0.1f);
        }

        yield return null;
    }

    private void playMissileLauncherShootSFX() {
        string soundKey = "Boss_400_Skill2_0" + UnityEngine.Random.Range(1, 4);
        App.Instance.Sound.Fx.Play(eSFX_Priority.Normal, soundKey);
    }

    private void playShootExpFX(LaunchInfo launchInfo) {
        GameHost.Troop_GroundShootFXPool.PopObj(launchInfo.FireSpawnPos);
    }

    private void shootMissile(LaunchInfo launchInfo) {
        float force = UnityEngine.Random.Range(7.0f, 12.0f);
        float randomAngle = UnityEngine.Random.Range(0.5f, 0.9f);

        var attr = GameHost.GameDB.GetProjectileAttr(eProjectileType.Troop_Missile);
        attr.AffectAmount = launchInfo.Power;
        attr.Force = force;
        attr.Spread = UnityEngine.Random.Range(0f, 0.5f);
        // Points left and upward, with a vertical part 0.5 to 0.9 times the horizontal part.
        attr.FireDir = new Vector2(-1.0f, randomAngle);

        GameHost.Troop_MissileProjectilePool.PopObj(launchInfo.FireSpawnPos, attr);
    }

    /// <summary>
    /// Yielding this enumerator inside another coroutine makes Unity wait for it to finish.
    /// </summary>
    private IEnumerator randomDelayTime(float min, float max) {
        float delayTime = UnityEngine.Random.Range(min, max);
        yield return new WaitForSeconds(delayTime);
    }
}
