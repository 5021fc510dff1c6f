/*
 * Pairs a boss stage number with whether that stage has been cleared. CreateBossClearContainer
 * builds a new list on each call. The list holds eleven entries: stage 100, then every 200 from
 * 200 to 2000, all starting uncleared, so each caller can mark its own copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossClear
{
    public int Stage;
    public bool IsClear;

    public BossClear(int stage, bool isClear)
    {
        this.Stage = stage;
        this.IsClear = isClear;
    }

    /// <summary>
    /// 보스 스테이지 관련 정보 생성을 위함임
    /// </summary>
    /// <returns></returns>
    public static List<BossClear> CreateBossClearContainer()
    {
        List<BossClear> bossClear = new List<BossClear>()
        {
            new BossClear(100, false),
            new BossClear(200, false),
            new BossClear(400, false),
            new BossClear(600, false),
            new BossClear(800, false),
            new BossClear(1000, false),
            new BossClear(1200, false),
            new BossClear(1400, false),
            new BossClear(1600, false),
            new BossClear(1800, false),
            new BossClear(2000, false),
        };

        return bossClear;
    }
}
