using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gets the Image on this object in Start. Nothing else is done with it.
/// </summary>
public class UIDebugGetImageOrigin : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		Image img = GetComponent<Image>();
	}
}
