/*
 * Marker component with no members, whose positions MapAgent collects.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MapBlockWreckSpawnSpot : MonoBehaviour
{
}
