/*
 * Tags a spawn slot with its size and the lane set by SpawnTemplate.
 */
using UnityEngine;

public class SpawnUnit : MonoBehaviour
{
    public eSpawnObjectSize Size;

    public int OwnerLane { get; set; }
    public float Radius { get; private set; }

    public SpawnUnit()
    {

    }
}
