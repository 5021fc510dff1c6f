/*
 * A spot at an x position with a checked flag and a list of skill types that IsFiltered matches
 * against.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillTrySpotInfo
{
    public float SpotPosX { get; private set; }
    public List<eSkillType> SkillFilter { get; private set; }
    public bool IsChecked;

    public SkillTrySpotInfo(float posX, bool isChecked)
    {
        SpotPosX = posX;
        IsChecked = isChecked;
        SkillFilter = new List<eSkillType>();
    }

    public SkillTrySpotInfo(SkillTrySpotInfo info)
    {
        SpotPosX = info.SpotPosX;
        IsChecked = info.IsChecked;
        // The copy shares the same filter list, so changes to its contents show in both instances.
        SkillFilter = info.SkillFilter;
    }

    public void SetSkillFilter(List<eSkillType> filter)
    {
        // Stores the caller's list by reference, so the caller's later edits carry over.
        SkillFilter = filter;
    }

    public bool IsFiltered(eSkillType targetSkillType)
    {
        return SkillFilter.Exists(skillType => skillType == targetSkillType);
    }
}
