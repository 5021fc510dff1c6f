/*
 * Builds numeric database IDs for the current stage by adding a base ID per object kind to a theme
 * offset and a region offset, then filters GameDB dictionary keys through those windows. ThemeID
 * and RegionID are recomputed from UserProperty and GameHost on every read, so results follow the
 * stage at call time. The Find methods either return a computed ID directly or scan a dictionary's
 * keys through windows 100 wide. Troop lookups narrow first by theme window, then by coverage
 * region, then by role.
 */
using System.Collections.Generic;
using System.Linq;
using System;

//! @brief 식별 ID 검색 클래스
//! @details 스테이지에 따라 존재하는 객체들을 id로 탐색하여 제공
public static class IDFinder
{
    #region Local 상수 선언

    /// <summary>
    /// Each block of 200 stages maps to one ThemeID step of 1000.
    /// </summary>
    private const int THEME_CHANGE_STAGE_NUM = 200;

    private const long MAP_BASE_ID = 3000000;
    private const long WRECK_BASE_ID = 2100000;
    private const long BOLLARD_BASE_ID = 2200000;
    private const long TROOP_BASE_ID = 2300000;
    private const long PROB_BASE_ID = 2400000;
    private const long BOSS_BASE_ID = 4100000;

    private const int REGION_DESSERT_ID = 100;
    private const int REGION_INTRO_CITY_ID = 200;
    private const int REGION_CITY_ID = 300;
    private const int REGION_OUTRO_CITY_ID = 400;

    #endregion

    #region 프로퍼티
    //! @brief 현재 시각화 주제 ID
    //! @details 스테이지 정보에 따른 테마 검증은 전역에서 테마 정보를 통해 이루어진다. ThemeID를 기반으로 모든 정보를 검색한다.
    public static long ThemeID
    {
        get
        {
            long currentStage = UserProperty.CurrentStage.Value;
            // Stages 1-200 end at 0 after the adjustment below, so stage 200 stays in the first
            // theme: 200/200=1, remainder 0, back to 0, ThemeID 1000. Stage 201 gives 1 and
            // ThemeID 2000. Stage 0 drops to -1 and yields ThemeID 0.
            long resultLong = currentStage / THEME_CHANGE_STAGE_NUM;

            if(currentStage % THEME_CHANGE_STAGE_NUM == 0)
                resultLong -= 1;
            
            long convertThemeID = 1000 * (resultLong + 1);

            return convertThemeID;
        }
    }

    //! @brief 현재 시각화 주제 ID
    //! @details 지역적 주제는 변하지 않아도 랙션기반으로 변화해야 하는 요소들이 있다. 
    public static long RegionID
    {
        get
        {
            long currentStage = UserProperty.CurrentStage.Value;
            int periodIndex = GameHost.StagePeriodIndex;
            long convertThemeID = 0;

            // Period 1 splits by stage: stages 1-10 use the desert region and any other stage the
            // outro-city region. Periods outside 1-10 fall through and return 0, which makes the
            // region windows coincide with the non-region ones.
            if (periodIndex == 1)
            {
                if(0 < currentStage && currentStage < 11)
                    convertThemeID = REGION_DESSERT_ID;
                else
                    convertThemeID = REGION_OUTRO_CITY_ID;
            }
            else if (periodIndex == 2 || periodIndex == 3)
            {
                convertThemeID = REGION_DESSERT_ID;
            }
            else if (periodIndex == 4 || periodIndex == 5)
            {
                convertThemeID = REGION_INTRO_CITY_ID;
            }
            else if (periodIndex == 6 || periodIndex == 7 || periodIndex == 8 || periodIndex == 9 || periodIndex == 10)
            {
                convertThemeID = REGION_CITY_ID;
            }

            return convertThemeID;
        }
    }

    public static long MapUniqueId
    {
        get { return 1; }
    }


    public static long BossUniqueID
    {
        get
        {
            long currentStage = UserProperty.CurrentStage.Value;

            long resultLong = 1;
            // Stage 100 alone gets boss variant 2; every other stage uses 1.
            if (currentStage == 100) 
                resultLong = 2;

            return resultLong;
        }
    }

    #endregion //Property

    #region Public 메소드
    //! @brief 4자리 맵 Unqiue ID 반환
    public static int FindCurrentStageMapID()
    {
        long mapBaseOffset = MAP_BASE_ID; 
        long bossFieldOffset = 0; ;
        long themeIdOffset = ThemeID; ; 
        long regionIdOffset = RegionID; ; 
        long mapUniqueIdOffset = MapUniqueId ; ;

        // Boss stages add 100000 and use unique part 1. Example: ThemeID 1000 and RegionID 100 on
        // a normal stage give 3000000+1000+100+1 = 3001101; the same on a boss stage gives
        // 3101101.
        if (UserProperty.IsBossStage)
        {
            bossFieldOffset = 1 * 100000;
            mapUniqueIdOffset = 1;
        }

        long resutlOffset = mapBaseOffset + bossFieldOffset + themeIdOffset + regionIdOffset + mapUniqueIdOffset;
        int result = (int)resutlOffset;

        return result;
    }

    public static int[] FindCurrentStageWreckIDs()
    {
        int[] result = findIDs(WRECK_BASE_ID, Enumerable.ToArray(GameHost.GameDB.WreckDic.Keys)); 

        return result;
    }

    public static int[] FindCurrentStageBollardIDs()
    {
        int[] result = findIDs(BOLLARD_BASE_ID, Enumerable.ToArray(GameHost.GameDB.BollardDic.Keys));

        return result;
    }

    //! @brief 테마 별 배치 가능한 장식들의 타입 ID 반환
    public static int[] FindCurrentStageProbIDs()
    {
        Dictionary<int, UnityEngine.GameObject> dic = GameHost.GameDB.ProbDic;

        int[] allIDs = Enumerable.ToArray(dic.Keys);

        long idOffset = PROB_BASE_ID;
        long themeOffset = getReprecentThemeID(ThemeID);
        long regionOffset = RegionID; ;
        long range = 100;
        long extraOffset = 0;

        int findMinID = (int)(idOffset + themeOffset + extraOffset);
        int findMaxID = (int)(idOffset + themeOffset + extraOffset + range);
        // First window holds theme-wide props, from base+theme up to but not including
        // base+theme+100; the theme is the representative one, so several ThemeIDs share it.
        int[] themeIDs = Enumerable.ToArray(Enumerable.Where(allIDs, (id) => { return findMinID <= id && id < findMaxID; }));

        findMinID = (int)(idOffset + themeOffset + regionOffset);
        findMaxID = (int)(idOffset + themeOffset + regionOffset + range);
        int[] regionIDs = Enumerable.ToArray(Enumerable.Where(allIDs, (id) => { return findMinID <= id && id < findMaxID; }));

        // Theme-wide IDs come first, then region IDs; when RegionID is 0 both windows are the same
        // and each match appears twice.
        int[] convertIDs = Enumerable.ToArray(Enumerable.Concat(themeIDs, regionIDs));
        int[] resultIDs = Enumerable.ToArray(convertIDs);
    
        return resultIDs;
    }

    //! @brief 평원과 시가지의 bosswall은 다르게 처리하고 있음.
    private static long getReprecentThemeID(long themeID)
    {
        // Groups ThemeID: 1000-3999 to 1000, 4000-6999 to 4000, 7000-8999 to 7000, 9000-9999 and 0
        // to 0; any other value is returned unchanged. Example: stage 450 gives ThemeID 3000,
        // represented as 1000.
        if (1000 <= themeID && themeID < 4000)
        {
            themeID = 1000;
        }
        else if (4000 <= themeID && themeID < 7000)
        {
            themeID = 4000;
        }
        else if (7000 <= themeID && themeID < 9000)
        {
            themeID = 7000;
        }
        else if ((9000 <= themeID && themeID < 10000) || themeID == 0)
        {
            themeID = 0;
        }

        return themeID;
    }

    public static List<int> FindRockTypeWreckIDs()
    {
        List<int> result = new List<int>();

        //unique
        long uniqueOffset = WRECK_BASE_ID;
        long themeOffset = ThemeID;
        int extraOffset = REGION_DESSERT_ID;
        int range = 1;

        // Always returns four IDs and does not use RegionID. With ThemeID 1000: wreck ID 2101101,
        // then bollard IDs 2201101, 2201102 (added only when num is 1) and 2201201.
        long resultIdLongType = uniqueOffset + themeOffset + extraOffset + range;
        result.Add((int)resultIdLongType);


        for(int num = 1; num < 3; ++num)
        {
            uniqueOffset = BOLLARD_BASE_ID;
            themeOffset = ThemeID;
            extraOffset = REGION_DESSERT_ID * num;
            range = 1;

            resultIdLongType = uniqueOffset + themeOffset + extraOffset + range;
            result.Add((int)resultIdLongType);

            if(num == 1)
            {
                result.Add((int)resultIdLongType + 1);
            }
        }

        return result;
    }

    //! @brief 현재 스테이지 식별 ID 반환
    //! @details DB의 Boss_DB와 Troop_DB에서 사용
    public static int FindCurrentStageBossID(long curStage)
    {
        long idOffset = BOSS_BASE_ID;
        long themeOffset = ThemeID;
        long regionOffset = RegionID;
        long extraOffset = BossUniqueID;

        // The stage comes from UserProperty through the three offsets. Example: ThemeID 1000,
        // RegionID 100 and stage 100 give 4100000+1000+100+2 = 4101102.
        long resultId = idOffset + themeOffset + regionOffset + extraOffset;

        return (int)resultId;
    }

    //! @brief 현재 스테이지에 등장 가능한 적 객체의 식별 ID 반환
    public static List<int> FindCurrentStageTroopIDsByRole(eTroopRole targetRole)
    {
        // Theme and region filtering run first, so the role filter only sees troops that can
        // appear on the current map.
        int[] currentThemeTroopsIDs = findCurrentThemeTroopsIDs();
        List<int> extractedIDs = findTroopsByRole(currentThemeTroopsIDs, targetRole);

        return extractedIDs;
    }

    public static int[] findCurrentThemeTroopsIDs()
    {
        Dictionary<int, TroopDB> meetDB = GameHost.GameDB.TroopDBDic;
        int[] keys = Enumerable.ToArray(GameHost.GameDB.TroopDBDic.Keys);

        long idOffset = TROOP_BASE_ID;
        long themeOffset = getReprecentThemeID(ThemeID);
        // The troop window is 1000 wide (100 × 10), wider than the 100-wide windows used for
        // props, wrecks and bollards.
        long range = REGION_DESSERT_ID * 10;

        int findMinID = (int)(idOffset + themeOffset);
        int findMaxID = (int)(idOffset + themeOffset + range);
        int[] themeIDs = Enumerable.ToArray(Enumerable.Where(keys, (id) => { return findMinID <= id && id < findMaxID; }));
        List<int> extractedIDs = new List<int>();

        for(int num = 0; num < themeIDs.Length; ++num)
        {
            int id = themeIDs[num]; 
            TroopDB troopDB = meetDB[id];

            // Troops tagged AnyWhere are kept in every region; others must list the map type
            // derived from RegionID. A RegionID of 0 maps to AnyWhere, so then only
            // AnyWhere-tagged troops pass.
            if(troopDB.CoverageRegion.Contains(eMapType.AnyWhere))
            {
                extractedIDs.Add(id);
            }
            else
            {
                eMapType mapType = getMapTypeByRegionID(RegionID); 

                if(troopDB.CoverageRegion.Contains(mapType))
                {
                    extractedIDs.Add(id);
                }
            }
        }


        return extractedIDs.ToArray();
    }

    private static List<int> findTroopsByRole(int[] troopIds, eTroopRole targetRole)
    {
        Dictionary<int, TroopDB> meetDB = GameHost.GameDB.TroopDBDic;

        List<int> extractedIDs = new List<int>();
        for(int num = 0; num < troopIds.Length; ++num)
        {
            int id = troopIds[num]; 

            // Input order is kept; an ID missing from TroopDBDic throws KeyNotFoundException.
            if(meetDB[id].IsSameRole(targetRole))
            {
                extractedIDs.Add(id);
            }
        }

        return extractedIDs;
    }
   #endregion

    //! @brief 특정 범위로 등록된 ID 반환
    //! @details react에 등록된 배치에서 특정 지형에만 배치 가능한 것들을 반환
    private static int[] findIDs(long baseID, int[] idContainer)
    {
        long themeOffset = ThemeID; 
        long regionOffset = RegionID; 

        // Collects four windows, each 100 wide, in this order: base only, base+region, base+theme,
        // base+theme+region. Example for wrecks with ThemeID 1000 and RegionID 300:
        // 2100000-2100099, 2100300-2100399, 2101000-2101099, 2101300-2101399.
        int findMinID = (int)baseID;
        int findMaxID = (int)(baseID + REGION_DESSERT_ID);
        int[] constantIDs = Enumerable.ToArray(Enumerable.Where(idContainer, (id) => { return findMinID <= id && id < findMaxID; }));

        int findMinID2 = (int)(baseID + regionOffset);
        int findMaxID2 = (int)(baseID + regionOffset + REGION_DESSERT_ID);
        int[] regionIDs = Enumerable.ToArray(Enumerable.Where(idContainer, (id) => { return findMinID2 <= id && id < findMaxID2; }));

        int findMinID3 = (int)(baseID + themeOffset);
        int findMaxID3 = (int)(baseID + themeOffset + REGION_DESSERT_ID);
        int[] themeIDs = Enumerable.ToArray(Enumerable.Where(idContainer, (id) => { return findMinID3 <= id && id < findMaxID3; }));

        int findMinID4 = (int)(baseID + themeOffset + regionOffset);
        int findMaxID4 = (int)(baseID + themeOffset + regionOffset + REGION_DESSERT_ID);
        int[] variableIDs = Enumerable.ToArray(Enumerable.Where(idContainer, (id) => { return findMinID4 <= id && id < findMaxID4; }));
        // Duplicates are not removed; with RegionID 0 the second and fourth windows repeat the
        // first and third.
        int[] convertIDs = Enumerable.ToArray(Enumerable.Concat(Enumerable.Concat(Enumerable.Concat(constantIDs, regionIDs), themeIDs), variableIDs));

        return convertIDs;
    }

    private static eMapType getMapTypeByRegionID(long regionID)
    {
        eMapType mapType = eMapType.AnyWhere;
        // Each region constant maps to one arrival map type; 0 or any unlisted value means
        // AnyWhere.
        switch (regionID)
        {
            case REGION_DESSERT_ID: mapType = eMapType.Field; break;
            case REGION_INTRO_CITY_ID: mapType = eMapType.EnterCity; break;
            case REGION_CITY_ID: mapType = eMapType.City; break;
            case REGION_OUTRO_CITY_ID: mapType = eMapType.LeaveCity; break;
            default: mapType = eMapType.AnyWhere; break;
        }

        return mapType;
    }
}
