/*
 * Tutorial opening episode: it applies the battle layout, shows the intro animation object, waits
 * one second, then plays the intro clip with its sound and hides the object 1.1 s later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIScenarioIntro : UIScenario
{
    public override void Ready()
    {
        EpisodeTitle = eTutorial.Intro;
        NextEpisode = eTutorial.LearnCreate;

        BeforBattleInit();
        // Activated after BeforBattleInit, because on its first run that call hides IntroAni.
        Master.IntroAni.gameObject.SetActive(true);
        SetCreatorPos();
    }

    public override IEnumerator Film()
    {
        yield return new WaitForSecondsRealtime(1.0f);

        App.Instance.Sound.Fx.Play(eSFXType.UI, "Tutorial_StartTutorial");
        Master.IntroAni.Play("Intro");
        yield return new WaitForSecondsRealtime(1.1f);

        Master.IntroAni.gameObject.SetActive(false);
    }
}
