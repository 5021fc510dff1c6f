/*
 * Empty MonoBehaviour with only a constructor; it adds no data or behaviour to its object.
 */
using UnityEngine;

public class DebrisMarker : MonoBehaviour
{
    public DebrisMarker()
    {
    }
}
