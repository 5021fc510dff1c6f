/*
 * Tutorial episode that slides the lobby area from the stretched layout set by BeforBattleInit
 * down to the game's lobby height. It then swaps the tutorial floor for the real one and plays the
 * turn-on animation of the upper screen mask, with every wait measured in real time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIScenarioBattleScreen : UIScenario
{
    public override void Ready()
    {
        EpisodeTitle = eTutorial.BattleScreen;
        NextEpisode = eTutorial.LearnSlot;

        BeforBattleInit();
        SetCreatorPos();

        // Beast touches are blocked here in addition to the touch pads that BeforBattleInit
        // disables.
        GameHost.LobbyRuler.RequestBeastTouchDisable();
    }

    public override IEnumerator Film()
    {
        // Battle Screen In
        yield return new WaitForSecondsRealtime(0.5f);
        float targetHeight = GameHost.GameScreen.LobbyHeightRate;
        float currentHeight = Bind.LobbyAreaRect.anchorMax.y;
        float elapedTime = 0;
        App.Instance.Sound.Fx.Play(eSFXType.UI, "Tutorial_BattleScreenSlide");
        while (elapedTime < 2f)
        {
            elapedTime += Time.unscaledDeltaTime;
            // The step grows with time and is capped at 1. At 60 fps the first frame uses about
            // 0.0167 × 5 ≈ 0.083 and a frame near 1.9 s uses about 0.115. Each lerp from the
            // current value closes a fraction of the remaining gap, so the slide eases out.
            float tic = Time.unscaledDeltaTime * (5 + elapedTime);
            tic = Mathf.Min(tic, 1);
            currentHeight = Mathf.Lerp(currentHeight, targetHeight, tic);
            Bind.LobbyAreaRect.anchorMax = new Vector2(Bind.LobbyAreaRect.anchorMax.x, currentHeight);

            // The tutorial floor starts moving toward the real floor mesh only in the last half
            // second.
            if (elapedTime > 1.5f)
                Master.FloorTutorial.transform.position = Vector2.Lerp(Master.FloorTutorial.transform.position, Bind.FloorMesh.transform.position, Time.unscaledDeltaTime * elapedTime);

            SetCreatorPos();
            yield return null;
        }

        // The fractional lerp never lands exactly on the target, so the height is snapped to it
        // once the 2 seconds are up.
        Bind.LobbyAreaRect.anchorMax = new Vector2(Bind.LobbyAreaRect.anchorMax.x, targetHeight);
        Bind.Floor.SetActive(true);
        Master.FloorTutorial.SetActive(false);

        // One frame passes between the floor swap and the mask animation.
        yield return null;

        // Battle Screen Out
        Master.UpperScreenMask.Play("TurnOn");
        App.Instance.Sound.Fx.Play(eSFXType.UI, "Tutorial_BattleScreenTurnOn");
        yield return new WaitForSecondsRealtime(0.6f);
    }
}
