/*
 * Owns a map block. It records its wreck spawn spots, resets its child town pieces for a new map
 * and plays town break effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapAgent : MonoBehaviour
{
    public List<Vector2> CandidWreckSpawnPos { get; set; }

    private void Awake()
    {
        // Each spot's Vector3 position is converted to Vector2, which drops z.
        CandidWreckSpawnPos = new List<Vector2>();
        var wreckSpawnSpots = gameObject.GetComponentsInChildren<MapBlockWreckSpawnSpot>();

        for (int i = 0; i < wreckSpawnSpots.Length; i++ )
        {
            CandidWreckSpawnPos.Add(wreckSpawnSpots[i].transform.position);
        }
    }

    public void Initialize() 
    {
    }

    public void SetNewMap()
    {
        var childTrans = gameObject.GetComponentsInChildren<Transform>();

        for (int i = 0; i < childTrans.Length; i++)
        {
            // Every transform is messaged, including this object's own. DontRequireReceiver keeps
            // children without SetNewTown from logging errors.
            childTrans[i].SendMessage("SetNewTown", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void OnBreakTown(Vector3 townPos)
    {
        GameHost.TownBreakFXPool.PopObj(townPos);
    }
}
