/*
 * Empty MonoBehaviour with no fields or methods, so it adds no behaviour to its GameObject.
 */
using UnityEngine;

public class FireSpawnMarker : MonoBehaviour
{
}
