/*
 * Answers target queries over one shared list of beasts by sorting and filtering on world x
 * position, animation state, role or score. Every array query returns null instead of an empty
 * array, so callers must check for null. FindMostRightSideBeast, FindClosestBeast and
 * FindClosestGroundBeast build on FindBeastOrderByDescRightSide, so they all skip beasts in
 * Battle_Escape. The camera transform and the width are read once in the constructor.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class BattleBeastFinder
{
    /// <summary>
    /// The list is kept by reference, so beasts the owner later adds or removes show up in the next
    /// query.
    /// </summary>
    private List<Beast> generateBeasts;
    private Transform battleCamTrans;
    /// <summary>
    /// Read once from BattleWorldWidth and used as the distance from the camera x to the left edge
    /// of the searched area.
    /// </summary>
    private float screenHalfWidth;

    public BattleBeastFinder(List<Beast> generateBeasts)
    {
        this.generateBeasts = generateBeasts;
        battleCamTrans = App.Instance.BattleCamera.transform;
        screenHalfWidth = GameHost.GameScreen.BattleWorldWidth;
    }

    public Beast[] ClosestBeastsInScreen
    {
        get
        {
            // Only a left bound is applied. For example, with the camera at x=20 and a width of 8,
            // beasts at x >= 12 pass, however far right they are.
            float screenStartPos = battleCamTrans.position.x - screenHalfWidth;
            // Results are ordered rightmost first and leave out beasts in Battle_Death.
            var searchedBeasts = generateBeasts.OrderByDescending(beast => beast.transform.position.x)
                .Where(beast =>
                {
                    if (beast.transform.position.x >= screenStartPos && beast.CurrentState != ePawnState.Battle_Death)
                    {
                        return true;
                    }
                    return false;
                }).ToArray();
            if (searchedBeasts.Length == 0)
            {
                return null;
            }
            return searchedBeasts;
        }
    }

    public Beast FindAliveBeast
    {
        get
        {
            // Returns the first beast in list order that is not in Battle_Escape. It does not
            // check Battle_Death.
            var foundBeast = generateBeasts.FirstOrDefault(beast => beast.CurrentState != ePawnState.Battle_Escape);
            if (foundBeast == null)
            {
                return null;
            }
            return foundBeast;
        }
    }

    public Beast[] FindBeastOrderByDescRightSide
    {
        get
        {
            // Leaves out escaping beasts and sorts the rest by descending x, so index 0 is the
            // rightmost.
            var searchedTroops = generateBeasts.Where(beast => beast.CurrentState != ePawnState.Battle_Escape)
                                    .OrderByDescending(beast => beast.transform.position.x).ToArray();
            if (searchedTroops.Length == 0)
            {
                return null;
            }

            return searchedTroops;
        }
    }

    public Beast[] GetBeastsOrderByDescByBehaviorScore
    {
        get
        {
            // Every beast is included, in any state. The highest MoveBehaviorScore comes first.
            var searchedBeasts = generateBeasts.OrderByDescending(beast => beast.MoveBehaviorScore).ToArray();
            if (searchedBeasts.Length == 0)
            {
                return null;
            }

            return searchedBeasts;
        }
    }

    public Beast FindOnBattleFlyOrLongRoleBeast
    {
        get
        {
            // Returns the first non-escaping Fly or Long role beast in list order, not the nearest
            // one.
            var foundBeast = generateBeasts.FirstOrDefault(
                    beast => (beast.Stat.Role == eBeastRole.Fly || beast.Stat.Role == eBeastRole.Long)
                    && beast.CurrentState != ePawnState.Battle_Escape);
            if (foundBeast == null)
            {
                return null;
            }

            return foundBeast;
        }
    }

    public Beast FindMostRightSideBeast
    {
        get
        {
            var searchedBeasts = FindBeastOrderByDescRightSide;
            if (searchedBeasts == null || searchedBeasts.Length == 0)
            {
                return null;
            }

            return searchedBeasts[0];
        }
    }

    public Beast FindMostLeftSideBeast(Beast ignoreBeast)
    {
        // ignoreBeast must not be null, since its Serial is read for every candidate. Every other
        // state, escaping included, can be returned.
        var searchedBeasts = generateBeasts
            .Where(beast => beast.SelfData.Serial != ignoreBeast.SelfData.Serial)
            .OrderBy(beast => beast.transform.position.x)
            .ToArray();
        if (searchedBeasts.Length == 0)
        {
            return null;
        }

        return searchedBeasts[0];
    }

    public Beast FindClosestBeast(float rangeMin, float rangeMax)
    {
        var searchedBeasts = FindBeastOrderByDescRightSide;
        if(searchedBeasts == null)
        {
            return null;
        }

        // The range is open at rangeMin and closed at rangeMax. Searching rightmost first, beasts
        // at 8, 5 and 2 with range (3, 6] give 5.
        var foundBeast = searchedBeasts.FirstOrDefault(
            beast => rangeMin < beast.transform.position.x && beast.transform.position.x <= rangeMax);
        if(foundBeast == null)
        {
            return null;
        }
        return foundBeast;
    }

    public Beast FindClosestGroundBeast(float rangeMin, float rangeMax)
    {
        var searchedBeasts = FindBeastOrderByDescRightSide;
        if (searchedBeasts != null)
        {
            // Unlike FindClosestBeast, both bounds are inclusive here, and Fly role beasts are
            // skipped.
            var groundBeasts = searchedBeasts
                .Where(beast => beast.Stat.Role != eBeastRole.Fly
                             && rangeMin <= beast.transform.position.x
                             && beast.transform.position.x <= rangeMax)
                            .ToArray();
            if (groundBeasts.Length != 0)
            {
                return groundBeasts[0];
            }
        }
        return null;
    }

    public Beast[] FindBeastsInRange(float rangeMin, float rangeMax)
    {
        // Both bounds are inclusive, any state passes, and the original list order is kept.
        var searchedBeasts = generateBeasts
            .Where(beast => rangeMin <= beast.transform.position.x && beast.transform.position.x <= rangeMax)
            .ToArray();
        if(searchedBeasts.Length == 0)
        {
            return null;
        }

        return searchedBeasts;
    }

    public Beast[] FindLeftSideBeastsByPos(Vector3 comparePos)
    {
        // Strictly left of comparePos.x. A beast at exactly that x is in neither this result nor
        // the right-side one.
        var searchedBeasts = generateBeasts
            .Where(beast => beast.transform.position.x < comparePos.x)
            .ToArray();
        if (searchedBeasts.Length == 0)
        {
            return null;
        }

        return searchedBeasts;
    }

    public Beast[] FindRightSideBeastsByPos(Vector3 comparePos)
    {
        var searchedBeasts = generateBeasts
            .Where(beast => beast.transform.position.x > comparePos.x)
            .ToArray();
        if (searchedBeasts.Length == 0)
        {
            return null;
        }

        return searchedBeasts;
    }
}
