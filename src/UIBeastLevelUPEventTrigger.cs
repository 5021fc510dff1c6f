/*
 * Repeats the level-up click every 0.025 real seconds while the button is held, skipping ticks
 * while it is disabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIBeastLevelUPEventTrigger : UILevelUPButtonEventTrigger
{
	public override IEnumerator OnHoldButton()
	{
		while (this.IsButtonHold)
		{
			if (LevelUPButton.enabled)
			{
				LevelUPButton.onClick.Invoke();
			}
			yield return new WaitForSecondsRealtime(0.025f);
		}
	}
}
