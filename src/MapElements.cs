/*
 * Holds the map prefabs assigned in the Inspector, keyed by SubId. InitializeElement registers
 * them in GameHost.GameDB.MapDic in three steps: it drops repeated SubIds in each array, keeping
 * the earliest entry, then sorts each array by SubId, then builds one MapDB per entry, and finally
 * initializes the wreck spawn zones. Regular maps take their type from GameDB.GetMapTypeById,
 * while boss maps are always typed Boss. Both arrays write into the same MapDic.
 */
using System;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "MapElements_Asset", menuName = "♥ScriptableObject/Elements/MapElements", order = 0)]
public class MapElements : ScriptableObject
{
    #region Custom Class

    [Serializable]
    public class MapSet
    {
        public int          SubId;
        public GameObject   MapPrefab;
    }
    #endregion Custom Class
    #region SerializeField

    [SerializeField]
    private MapSet[]            mapSets;

    [Space(10)]
    [SerializeField]
    private MapSet[]            bossMapSets;


    [Space(10)]
    [SerializeField]
    private WreckSpawnZones     wreckSpawnZones;

    #endregion SerializeField
    #region public Property

    public MapSet[]     MapSets        { get { return mapSets; } }
    public MapSet[]     BossMapSets    { get { return bossMapSets; } }

    public WreckSpawnZones  WreckSpawnZones { get { return wreckSpawnZones; } }


    #endregion public Property
    #region public :

    public void InitializeElement()
    {
        // Dedup runs before the sort, so the entry that survives a repeated SubId is the one
        // listed first in the Inspector. For SubIds [3, 1, 3] with prefabs A, B, C, the dedup
        // yields [3:A, 1:B] and the sort turns that into [1:B, 3:A].
        distinctByID();

        sortByID();

        initializeMapDB();

        this.wreckSpawnZones.Initialize();
        
    }

    private void sortByID()
    {
        this.mapSets = this.mapSets.OrderBy(mapSet => mapSet.SubId).ToArray();
        this.bossMapSets = this.bossMapSets.OrderBy(set => set.SubId).ToArray();
    }
    private void distinctByID()
    {
        this.mapSets = this.mapSets.GroupBy(mapSet => mapSet.SubId).Select(imapSet => imapSet.First()).ToArray();
        this.bossMapSets = this.bossMapSets.GroupBy(set => set.SubId).Select(group => group.First()).ToArray();
    }

    #endregion public :
    #region private :

    private void initializeMapDB()
    {
        elementToGameDBMapDic(this.mapSets);

        elementToGameDBBossMapDic(this.bossMapSets);
    }
    private void elementToGameDBMapDic(MapSet[] sourceMaps)
    {
        for ( int i = 0; i < sourceMaps.Length;  i++ )
        {
            int subid = sourceMaps[ i ].SubId;
            // The type comes from GameDB rather than the asset, so GameDB must already answer
            // GetMapTypeById for every regular SubId before InitializeElement runs.
            eMapType type = GameHost.GameDB.GetMapTypeById(subid);

            MapDB mapDB = new MapDB();
            mapDB.Type      = type;
            mapDB.Prefab    = sourceMaps[ i ].MapPrefab;

            GameHost.GameDB.MapDic.Add(sourceMaps[ i ].SubId, mapDB);
        }
    }

    private void elementToGameDBBossMapDic(MapSet[] sourceMaps)
    {
        for ( int i = 0; i < sourceMaps.Length; i++ )
        {
            MapDB mapDB = new MapDB();
            mapDB.Type = eMapType.Boss;
            mapDB.Prefab = sourceMaps[ i ].MapPrefab;

            // Boss SubIds share one key space with regular SubIds in MapDic. A second call to
            // InitializeElement adds the same keys again.
            GameHost.GameDB.MapDic.Add(sourceMaps[ i ].SubId, mapDB);
        }
    }

    #endregion private :
}
