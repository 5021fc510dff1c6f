/*
 * Cycles the battle through day phases on each stage change, applying that phase's ambient light
 * and beast tint and announcing the new phase to subscribers of OnChangeTimeBroadcaster.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeColorChanger : MonoBehaviour
{
    public enum eDayTime
    {
        DayBreak,
        NoonTime,
        Dusk,
    }

    [System.Serializable]
    public class TimeColorSet
    {
        public eDayTime Time;
        public Color AmbientColor;
        public Color BeastAddColor;
        public Color WreckAddColor;
    }

    public List<TimeColorSet> ColorSet;

    private Broadcaster<eDayTime>.MIC onChangeTimeMIC = new Broadcaster<eDayTime>.MIC();
    
    /// <summary>
    /// Each array holds ambient, beast and wreck colours at indexes 0, 1 and 2, which
    /// GetCurrentPawnAddColor and PrepareTimeColor rely on.
    /// </summary>
    public Dictionary<eDayTime, Color[]> TimeColorDic = new Dictionary<eDayTime, Color[]>();

    public eDayTime CurrDayTime { get; set; }
    public Broadcaster<eDayTime> OnChangeTimeBroadcaster { get { return onChangeTimeMIC.Broadcaster; } }

    public void Initiailize()
    {
        CurrDayTime = eDayTime.NoonTime;
        // Add throws if two entries share a Time or if this runs twice.
        foreach (var eachTimeColorSet in ColorSet)
        {
            TimeColorDic.Add(eachTimeColorSet.Time, new Color[] {
                eachTimeColorSet.AmbientColor,
                eachTimeColorSet.BeastAddColor,
                eachTimeColorSet.WreckAddColor
            });
        }
    }

    public Color GetCurrentPawnAddColor(int pawnType)
    {
        return TimeColorDic[CurrDayTime][pawnType];
    }

    public void PrepareTimeColor()
    {
        RenderSettings.ambientLight = TimeColorDic[CurrDayTime][0];
        GameHost.SetAllBeastsAddColor(TimeColorDic[CurrDayTime][1]);
    }

    public void ListenToStageChangeEvent()
    {
        CurrDayTime = CurrDayTime + 1;
        // Wraps at the number of configured sets: with three, Dusk (2) + 1 = 3 wraps to DayBreak;
        // with two, NoonTime goes to DayBreak and Dusk is skipped.
        if (CurrDayTime >= (eDayTime)ColorSet.Count) CurrDayTime = eDayTime.DayBreak;

        PrepareTimeColor();

        // Subscribers hear the new phase only after the colours are applied.
        onChangeTimeMIC.Say(CurrDayTime);
    }
}
