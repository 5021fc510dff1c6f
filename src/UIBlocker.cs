/*
 * Shows or hides a blocking overlay, optionally with its spinning indicator, and reports through
 * IsActive whether it is shown.
 */
using UnityEngine;

public class UIBlocker : MonoBehaviour
{
	public UIBlockerIndicator Indicator;

	private bool isActive;

	public bool IsActive { get { return this.isActive; } }

	public void ShowBlocker(bool useIndicator)
	{
		if (useIndicator)
		{
			Indicator.gameObject.SetActive(true);
		}
		else
		{
			Indicator.gameObject.SetActive(false);
		}

		gameObject.SetActive(true);
		isActive = true;
	}

	public void HideBlocker()
	{
		isActive = false;
		gameObject.SetActive(false);
	}
}
