using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset that lists every beast with its battle prefab, lobby prefab and lobby icon, and turns the
/// list into lookups by beast ID on startup. It must be initialized before the beast table is
/// parsed, because each table row asks it for its battle prefab.
/// </summary>
[CreateAssetMenu(fileName = "BeastElements_Asset", menuName = "♥ScriptableObject/Elements/BeastElements", order = 0)]
public class BeastElements : ScriptableObject
{
    #region Custom Class

    [Serializable]
    public class BeastSet
    {
        public int          ID;
        public GameObject   BattlePrefab;
        public GameObject   LobbyPrefab;
        public Sprite       LobbyIcon;
    }

    #endregion Custom Class
    #region SerializeField

    /// <summary>
    /// Shared by every lobby and book beast; the spirits put it on all their sprite renderers.
    /// </summary>
    [SerializeField]    private Material            lobbyMaterial;

    [Space(10)]
    [SerializeField]    private List<BeastSet>      beastSets;

    #endregion SerializeField
    #region private Variable

    private List<int>                   keyIDList = new List<int>();
    private Dictionary<int, BeastSet>   beastSetDic = new Dictionary<int, BeastSet>();

    #endregion private Variable
    #region public Property

    /// <summary>
    /// Every beast ID in ascending order, so [0] is the first beast a new player gets. Empty until
    /// InitializeElement has run.
    /// </summary>
    public List<int>        KeyIDList       { get { return keyIDList; } }
    public Material         LobbyMaterial   { get { return lobbyMaterial; } }

    #endregion public Property
    #region public :

    /// <summary>
    /// Rebuilds the lookups from the list; an ID listed twice throws from Dictionary.Add.
    /// </summary>
    public void InitializeElement()
    {
        // The asset object can outlive one run of the game, so the lookups are cleared first.
        this.beastSetDic.Clear();
        this.keyIDList.Clear();

        for ( int i = 0; i < this.beastSets.Count; i++ )
        {
            this.beastSetDic.Add(this.beastSets[ i ].ID, this.beastSets[ i ]);
        }

        this.keyIDList.AddRange(this.beastSetDic.Keys);
        this.keyIDList.Sort();
    }

    /// <summary>
    /// The lookups below throw KeyNotFoundException for an ID that is not in the list.
    /// </summary>
    public GameObject GetBattlePrefab(int id)
    {
        return this.beastSetDic[ id ].BattlePrefab;
    }

    public GameObject GetLobbyPrefab(int id)
    {
        return this.beastSetDic[ id ].LobbyPrefab;
    }

    public Sprite GetLobbyBeastIconSprite(int id)
    {
        return this.beastSetDic[ id ].LobbyIcon;
    }

    #endregion public :
}
