/*
 * While the button is held, invokes its click immediately and then every 0.2 real-time seconds,
 * skipping the click while the button is disabled.
 */
using System.Collections;
using UnityEngine;

public class UIGetRewardEventTrigger : UILevelUPButtonEventTrigger
{
    public override IEnumerator OnHoldButton()
    {
        while (IsButtonHold)
        {
            if (LevelUPButton.enabled)
            {
                LevelUPButton.onClick.Invoke();
            }

            yield return new WaitForSecondsRealtime(0.2f);
        }
    }
}
