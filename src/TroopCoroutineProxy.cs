/*
 * Destroys troops inside an x range one after another from a coroutine, in random order and with
 * growing gaps. A stage change stops any pending run, and Initialize must have set the troop
 * generator first.
 */
using System.Collections;
using UnityEngine;

public class TroopCoroutineProxy : MonoBehaviour
{
    BattleTroopGenerator troopGenerator;

    public void Initialize()
    {
        troopGenerator = GameHost.BattleTroopGenerator;
    }

    public void ListenToStageChangeEvent()
    {
        StopAllCoroutines();
    }

    public void BurstTroopInRangeByDelayTime(RangeXInfo rangeInfo)
    {
        StartCoroutine(burstTroopInRangeByDelayTime(rangeInfo));
    }

    private IEnumerator burstTroopInRangeByDelayTime(RangeXInfo rangeInfo)
    {
        //화면 전체에있는 아군 유닛을 훑으면서
        var foundTroops = troopGenerator.FindTroopsInRange(rangeInfo.StartX, rangeInfo.EndX);
        if (foundTroops == null)
        {
            yield break;
        }

        //순서에 상관없이 골라내기위해 전체중에 랜덤을 섞은다음에 버스트 시킨다.
        foundTroops = Sorter.RandomSort(foundTroops);

        //터지는 방식은 순차적으로 터질수 있도록 하고 사운드도 터지게한다.
        float addDelayTime = 0.0f;
        foreach (var troop in foundTroops)
        {
            // The gaps grow as the delay accumulates: with steps of 0.1, the waits are 0, 0.1 and
            // 0.2, so bursts land at 0, 0.1 and 0.3 seconds.
            yield return new WaitForSeconds(addDelayTime);
            // A troop can be destroyed or already dying while the coroutine waits, so both are
            // checked before destroying it.
            if (troop != null && troop.CurrentState != ePawnState.Battle_Death)
            {
                GameHost.DestroyTroop(troop);
            }
            addDelayTime += UnityEngine.Random.Range(0.05f, 0.12f);
        }
    }
}
