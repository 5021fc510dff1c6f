using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset that feeds boss prefabs into GameHost.GameDB.BossDic, keyed by the boss wreck ID
/// (4100000 to 4199999, the range FindWreckPrefabByID sends to BossDic).
/// </summary>
[CreateAssetMenu(fileName = "BossElements_Asset", menuName = "♥ScriptableObject/Elements/BossElements", order = 0)]
public class BossElements : ScriptableObject
{
    #region Custom Class

    [Serializable]
    public class BossSet
    {
        public int          WreckID;
        public GameObject   BossPrefab;
    }

    #endregion Custom Class
    #region SerializeField

    [SerializeField]
    private List<BossSet>       bossSets;

    #endregion SerializeField
    #region public :

    /// <summary>
    /// Must run once on an empty dictionary: a repeated WreckID, in the list or already in
    /// bossDic, throws from Dictionary.Add.
    /// </summary>
    public void InitializeElement(Dictionary<int, GameObject> bossDic)
    {
        for ( int i = 0; i < this.bossSets.Count; i++ )
        {
            bossDic.Add(this.bossSets[ i ].WreckID, this.bossSets[ i ].BossPrefab);
        }
    }

    #endregion public :
}
