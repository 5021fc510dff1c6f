using UnityEngine;

/// <summary>
/// Marks the child object that is a beast's shadow; Beast finds it and moves its transform.
/// </summary>
public class ShadowMarker : MonoBehaviour
{
}
