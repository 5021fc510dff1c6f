/*
 * Defines ScorePeriod, the event the camera director and zoom controller read, plus per-state
 * tables of score and hold period. In the director, a higher score lets an event take over before
 * the current one's period in seconds ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScorePeriod {
    public eBehaviorState State;
    public int Score;
    public float Period;
    public Vector3 Position;

    public ScorePeriod(eBehaviorState state, int score, float period) {
        State = state;
        Score = score;
        Period = period;
    }
    
    /// <summary>
    /// Copies state, score and period only; Position stays at Vector3.zero.
    /// </summary>
    public ScorePeriod(ScorePeriod scorePeriod) {
        State = scorePeriod.State;
        Score = scorePeriod.Score;
        Period = scorePeriod.Period;
    }
}

public class BehaviorScore {
    #region public member methods
    /** 줌인 줌아웃 기준 설정 */
    public Dictionary<eBehaviorState, ScorePeriod> ZoomInOutScorePeriods;

    /** 스코어값의 기준시간과 기준거리  */
    public Dictionary<eBehaviorState, ScorePeriod> CameraMoveScorePeriods;
   #endregion

    private int moveBehaviorScore;

    public void Initialize() {
        // 보스 소환과 줌 in을 위한 점수다.
        if (ZoomInOutScorePeriods != null) {
            // Clearing before replacing also empties the old dictionary for anything still holding
            // it.
            ZoomInOutScorePeriods.Clear();
        }

        ZoomInOutScorePeriods = new() {
            { eBehaviorState.ToZoom_Move, new ScorePeriod(eBehaviorState.ToZoom_Move, 50, 0.5f) },
            { eBehaviorState.ToZoom_Attack, new ScorePeriod(eBehaviorState.ToZoom_Attack, 100, 1.0f) },
        };


        if (CameraMoveScorePeriods != null) {
            CameraMoveScorePeriods.Clear();
        }

        // WreckDestroy has the top score of 100 with a 2 s hold, while Escape scores 10 for only
        // 0.02 s, so almost any event overrides an escape.
        CameraMoveScorePeriods = new() {
            { eBehaviorState.ToMove_Move, new ScorePeriod(eBehaviorState.ToMove_Move, 50, 0.1f) },
            { eBehaviorState.ToMove_Escape, new ScorePeriod(eBehaviorState.ToMove_Escape, 10, 0.02f) },
            { eBehaviorState.ToMove_CloseAttack, new ScorePeriod(eBehaviorState.ToMove_CloseAttack, 90, 4.5f) },
            { eBehaviorState.ToMove_LongAttack, new ScorePeriod(eBehaviorState.ToMove_LongAttack, 92, 6f) },
            { eBehaviorState.ToMove_WreckDamage, new ScorePeriod(eBehaviorState.ToMove_WreckDamage, 91, 5.5f) },
            { eBehaviorState.ToMove_WreckDestroy, new ScorePeriod(eBehaviorState.ToMove_WreckDestroy, 100, 2f) },
            { eBehaviorState.ToMove_Skill_Rush_Start, new ScorePeriod(eBehaviorState.ToMove_Skill_Rush_Start, 60, 0.2f) },
            { eBehaviorState.ToMove_Skill_Rush_Doing, new ScorePeriod(eBehaviorState.ToMove_Skill_Rush_Doing, 51, 0.05f) },
        };
    }
}
