/*
 * Empty component that marks a child transform so that Wreck can find it by type.
 */
using UnityEngine;

public class PivotMarker : MonoBehaviour
{
	public PivotMarker() { }
}
