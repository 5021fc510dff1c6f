/*
 * Copies ApplyColor onto the Target image each time ChangeColor is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIApplyColor : MonoBehaviour
{
	public Image Target;
	public Color ApplyColor;
	public void ChangeColor()
	{
		Target.color = this.ApplyColor;
	}
}
