/*
 * Troop definition built from TroopPredefinedData and a prefab. Its properties have private
 * setters, so only the constructor sets them. IsSameRole is a plain equality test on the stored
 * role.
 */
using System.Collections.Generic;
using UnityEngine;

public class TroopDB {
    public TroopDB(TroopPredefinedData troopData, GameObject prefab) {
        Prefab = prefab;

        Size = troopData.Size;
        Role = troopData.Role;
        FireType = troopData.FireType;
        OneTimeShootCount = troopData.OntTimeShootCount;

        // Copies the regions into a fresh list, so later edits to troopData's list don't reach
        // this troop; a null source list throws.
        CoverageRegion = new List<eMapType>(troopData.CoverageRegion.Count);

        for (int i = 0; i < troopData.CoverageRegion.Count; i++)
        {
            this.CoverageRegion.Add(troopData.CoverageRegion[i]);
        }
    }
	public GameObject Prefab { get; private set; }

	public List <eMapType> CoverageRegion { get; private set; }

	public eTroopSize Size { get; private set; }
    public eTroopRole Role { get; private set; }
    public eTroopFire FireType { get; private set; }
    public int OneTimeShootCount { get; private set; }


    public bool IsSameRole(eTroopRole targetRole)
    {
        return this.Role == targetRole;
    }
}
