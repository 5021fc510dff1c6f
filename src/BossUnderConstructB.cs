using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A boss that spawns 4 to 7 flying escorts and splits its power evenly among them.
/// </summary>
public class BossUnderConstructB : Boss {
    private List<Troop> bossSubTroops;

    public BossUnderConstructB() {
    }

    public override void Initialize() {
        base.Initialize();
        // The escorts are created after the base initialization and the idle state are in place,
        // because their x position is taken from the boss transform.
        InitializeState(ePawnState.Battle_Idle);
        initSubTroops();
    }

    public override void InitializeFSMStates() {
        StateList.Add(ePawnState.Battle_Spawn, new WreckStateBattle_Spawn(this));
        StateList.Add(ePawnState.Battle_Idle, new WreckStateBattle_Idle(this));
        StateList.Add(ePawnState.Battle_Destroying, new WreckStateBattle_Destroying(this));
        StateList.Add(ePawnState.Battle_Death, new WreckStateBattle_Death(this));
    }

    private void initSubTroops() {
        bossSubTroops = new();

        BattleTroopGenerator troopGenerator = GameHost.BattleTroopGenerator;

        // 현재 스테이지에 주력군중 비행 부대만을 추려낸다.
        List<int> stageFlyTroopIDs = IDFinder.FindCurrentStageTroopIDsByRole(eTroopRole.Fly);
        int createCount = getRandomSubTroopCreateCount();
        int laneIndex = 0;
        for (int iTroop = 0; iTroop < createCount; iTroop++) {
            int randomSubTroopID = getRandomFlyTroopID(stageFlyTroopIDs);

            // 서브 유닛을 생성하고 등록한다.
            Troop createTroop = troopGenerator.CreateTroopByBoss(randomSubTroopID, laneIndex);

            setSubTroopPos(createTroop, laneIndex);

            // 보스 유닛이 가진 서브 유닛 리스트에 넣는다.
            bossSubTroops.Add(createTroop);

            // 바로 다음에 플라이 유닛을 생성할 레인의 위치를 정한다.
            laneIndex = updateLaneIndex(laneIndex);
        }
    }

    private int getRandomSubTroopCreateCount() {
        // The int overload excludes the maximum, so 4 to 7 escorts are created.
        return UnityEngine.Random.Range(4, 8);
    }

    private int getRandomFlyTroopID(List<int> flyTroopIDs) {
        int randomIndex = UnityEngine.Random.Range(0, flyTroopIDs.Count);
        int randomTroopID = flyTroopIDs[randomIndex];

        return randomTroopID;
    }

    private void setSubTroopPos(Troop sourceTroop, int laneIndex) {
        // x값은 보스 위치에서 보스와 어느정도 간격을 벌린 상태의 x위치를 구한다.
        Vector3 bossPos = transform.position;
        float spreadVal = 4.0f;
        Vector3 subTroopPos = sourceTroop.transform.position;
        // Escorts are placed 4 to 8.5 units to the right of the boss.
        subTroopPos.x = bossPos.x + spreadVal + UnityEngine.Random.Range(0.0f, 4.5f);

        // y값은 지정된(주어진) 레인의 위치를 구한 후 하늘 방향으로 y값을 +11해주어서
        // 그 레인에서 일정 높이에 생성하도록 한다.
        subTroopPos.y = GameHost.BattleLaneHandler[laneIndex].y + 11;

        sourceTroop.transform.position = subTroopPos;
    }

    private int updateLaneIndex(int laneIndex) {
        // 겹치지 않도록 다른 라인을 셋팅한다.
        laneIndex++;
        // Lanes are assigned round-robin, so escorts only share a lane when there are more of them
        // than lanes.
        if (laneIndex >= GameHost.BattleLaneHandler.TOTAL_LANE_NUM) {
            laneIndex = 0;
        }

        return laneIndex;
    }

    public override void PrepareBossPower() {
        // 보스의 공격속도에 서브 유닛의 공 딜레이의 평균치를 보관
        AttackDelay = getSubTroopAttackDelayAverage();

        // 그리고 보스 파워를 구해서 세팅
        Stat.Power = GameHost.GameDB.GetBossPower(bossSubTroops.Count, AttackDelay);

        // 보스 파워를 자식들 수 만큼 n빵해서 자식들에게 파워를 넘겨준다.
        setEachSubTroopPower();
    }

    private float getSubTroopAttackDelayAverage() {
        float totalDelay = bossSubTroops.Sum(troop => troop.Attr.AttackDelay);
        // This divides by the escort count, which is always 4 to 7 after initSubTroops, so it is
        // never zero.
        float averageDelay = totalDelay / bossSubTroops.Count;

        return averageDelay;
    }

    private void setEachSubTroopPower() {
        // For example, a power of 70 with 7 escorts gives each escort 10, so together they add up
        // to the boss's total.
        float divideShare = Stat.Power / bossSubTroops.Count;

        for (int iTroop = 0; iTroop < bossSubTroops.Count; iTroop++) {
            bossSubTroops[iTroop].Stat.Power = divideShare;
        }
    }

    /// <summary>
    /// In the editor, draws each escort's attack range as a yellow line extending to its left.
    /// </summary>
    private void OnDrawGizmos() {
        if (bossSubTroops == null) {
            return;
        }

        Gizmos.color = Color.yellow;

        for (int iTroop = 0; iTroop < bossSubTroops.Count; iTroop++) {
            Troop subTroop = bossSubTroops[iTroop];

            Vector3 startPos = subTroop.transform.position;
            startPos.x -= subTroop.Attr.AttackRange;
            Gizmos.DrawLine(startPos, new Vector3(subTroop.transform.position.x, startPos.y, startPos.z));
        }
    }
}
