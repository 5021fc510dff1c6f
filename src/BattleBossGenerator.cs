/*
 * Spawns the current stage's boss when that stage is a boss stage, and later asks it to compute
 * its power. Initialize must run first: it caches the wreck parent transform, the map generator
 * and the game data, and keeps the caller's wreck list, which each new boss is added to. Prepare
 * builds the boss at the boss area and picks its Boss subclass from the status ID.
 * PrepareBossPower forwards to the boss kept from that call.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleBossGenerator
{
    private Boss curStageBoss;

    private Transform parentTrans;
    /// <summary>
    /// Keeps the boss area's X and Z but replaces its Y with the map's local Y, so the boss stands
    /// at the generated map height.
    /// </summary>
    private Vector3 bossSpawnPos
    {
        get
        {
            WreckSpawnZones wreckSpawnZones = App.Instance.MapElements.WreckSpawnZones;
            Vector3 position = wreckSpawnZones.BossArea.position;
            position.y = mapGenerator.MapLocalPosY;

            return position;
        }
    }

    private BattleMapGenerator mapGenerator;
    private GameData gameDB;
    private List<Wreck> wreckContainer;

    public void Initialize(List<Wreck> wreckContainer)
    {
        parentTrans = GameHost.Bind.Battle.WrecksParent;
        mapGenerator = GameHost.BattleMapGenerator;
        gameDB = GameHost.GameDB;

        this.wreckContainer = wreckContainer;
    }

    public void Prepare()
    {
        if (UserProperty.IsBossStage == false)
            return;

        curStageBoss = null;

        createBoss(bossSpawnPos);
    }

    /// <summary>
    /// 게임 서버로부터 새로운 스테이지 세팅을 완료하였을 때 노티를 받는 리스너
    /// </summary>
    public void PrepareBossPower()
    {
        if (curStageBoss != null)
            curStageBoss.PrepareBossPower();
    }

    public void ListenToStageChangeEvent()
    {
        Prepare();
    }

    private void createBoss(Vector3 spawnPos)
    {
        long curStage = UserProperty.CurrentStage.Value;
        int bossID = IDFinder.FindCurrentStageBossID(curStage);
        WreckStatus info = gameDB.GetRelevantBossStatus(bossID, curStage);
        curStageBoss = instantiateBoss(info, spawnPos);
        wreckContainer.Add(curStageBoss);
    }

    private Boss instantiateBoss(WreckStatus status, Vector3 spawnPos)
    {
        GameObject instProj = status.Prefab;
        GameObject instantiateBoss = GameObjectCreator.Instantiate(instProj, spawnPos, parentTrans);
        Boss boss = addBossComponent(instantiateBoss, status);

        return boss;
    }

    private Boss addBossComponent(GameObject instantiateBoss, WreckStatus status)
    {
        Boss boss = null;

        switch (status.ID)
        {
            case 4101301:
                boss = instantiateBoss.AddComponent<BossUnderConstructB>();
                break;
            case 4101302:
                boss = instantiateBoss.AddComponent<BossUnderConstructA>();
                break;
            case 4102301:
                boss = instantiateBoss.AddComponent<BossParkingTower>();
                break;
            case 4103301:
                boss = instantiateBoss.AddComponent<BossMace>();
                break;
            default:
                break;
        }

        // Stat is assigned before Initialize because Boss.Initialize refills HP from Stat.MaxHP;
        // power is set later, through PrepareBossPower.
        boss.Stat = status;
        boss.Initialize();

        return boss;
    }
}
