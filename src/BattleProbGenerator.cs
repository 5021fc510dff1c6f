/*
 * Spawns the stage's probs from spawn templates chosen by the stage's wreck count and keeps them
 * in GenerateProbs for range and nearest-first queries. On a stage change, the probs in both lists
 * are destroyed and the lists cleared, then a fresh set is prepared. Initialize must run first,
 * since it creates the lists and fetches the parent transform and spawn data.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleProbGenerator
{
    public List<Prob> GenerateProbs;
    public List<Prob> ReserveDestroyProbs;

    /// <summary>
    /// Sorted by x ascending on every read, so the leftmost prob comes first. A new array is built
    /// each call.
    /// </summary>
    public Prob[] ClosestProbs
    {
        get
        {
            return GenerateProbs.OrderBy(prob => prob.transform.position.x).ToArray();
        }
    }

    private Transform probParent;
    private WreckSpawnZones wreckSpawnZones;
    private SpawnTemplateElements spawnElements;

    public void Initialize()
    {
        GenerateProbs = new List<Prob>();
        ReserveDestroyProbs = new List<Prob>();
        probParent = GameHost.Bind.Battle.ProbsParent;

        wreckSpawnZones = App.Instance.MapElements.WreckSpawnZones;
        spawnElements = App.Instance.SpawnElements;
    }

    public void PrepareProbs()
    {
        var currStageLv = (long)UserProperty.CurrentStage.Value;

        // The template's index i is later cast to eBattleZone, so template order decides which
        // zone each group spawns in.
        var spawnTemplates = spawnElements.FindTemplateByWreckCount(eSpawnArea.Prob, GameHost.CurStageWreckNum);
        for (int i = 0; i < spawnTemplates.Count; i++)
        {
            // 프랍이 가진 마릿수 만큼 스폰 단위를 뽑아낸다.
            var spawnTemplate = spawnTemplates[i];
            var randomOrderSpawnUnits = spawnTemplate.CreateRandomOrderSpawnUnits((long)currStageLv, eSpawnArea.Prob);

            for (int j = 0; j < randomOrderSpawnUnits.Count; j++)
            {
                var spawnArea = wreckSpawnZones.GetSpawnArea((eBattleZone)i, eSpawnArea.Prob);
                var spawnUnit = randomOrderSpawnUnits[j];
                var prob = createProb(spawnUnit, spawnArea);

                GenerateProbs.Add(prob);
            }
        }
    }

    private Prob createProb(SpawnUnit spawnUnit, SpawnArea spawnArea)
    {
        // A prefab is drawn at random for each prob from the current stage's prob IDs, so one
        // template can mix prefabs.
        var probIDs = IDFinder.FindCurrentStageProbIDs();
        var originProbID = probIDs[Random.Range(0, probIDs.Length)];
        var probPrefab = GameHost.GameDB.ProbDic[originProbID];

        // Created at the origin under probParent; InitializeTransform then places it from the
        // spawn unit and area.
        var prob = GameObjectCreator.Instantiate<Prob>(probPrefab, Vector3.zero, probParent);
        prob.Initialize();
        prob.InitializeTransform(spawnUnit, spawnArea);

        return prob;
    }

    public void ListenToStageChangeEvent()
    {
        // Destroying first leaves both lists empty before PrepareProbs refills GenerateProbs.
        destroyWholeProb();

        PrepareProbs();
    }

    public Prob[] FindProbInRange(float startX, float endX)
    {
        // Both bounds are inclusive, and probs flagged IsDestroyed are left out.
        var found = GenerateProbs.Where(prob => startX <= prob.transform.position.x && prob.transform.position.x <= endX && prob.IsDestroyed == false).ToArray();
        // Returns null rather than an empty array when nothing matches, so callers must test for
        // null.
        if (found.Length == 0)
        {
            return null;
        }

        return found;
    }

    private void destroyWholeProb()
    {
        for (int i = 0; i < ReserveDestroyProbs.Count; i++)
        {
            var prob = ReserveDestroyProbs[i];
            prob.DestroyObject();
        }

        for (int i = 0; i < GenerateProbs.Count; i++)
        {
            var prob = GenerateProbs[i];
            prob.DestroyObject();
        }

        // Both lists are cleared only after their objects are destroyed, so no destroyed prob
        // stays referenced.
        GenerateProbs.Clear();
        ReserveDestroyProbs.Clear();
    }
}
