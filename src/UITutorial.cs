/*
 * Holds the shared tutorial UI and runs the episodes. Initialize builds the scenario table and
 * starts the step stored in UserProperty.Tutorial. PlayScenario runs that step's Film, then hands
 * over to NextEpisode through PlayNext or, at LastEpisode, writes the final step value, resets
 * RequestWaitBackkey and destroys the tutorial and its upper mask.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SmartLocalization;
using System.Collections.Generic;

public class UITutorial : MonoBehaviour
{
    public Dictionary<eTutorial, UIScenario> ScenarioBook;

	public GraphicRaycaster[] TouchPads;

	public ParticleSystem ArrowMove;
	public Transform Arrow;
	public Transform ArrowHold;
	public RectTransform Circle;
	public Image CircleImg;

	public Button Faker;

	public Animator UpperScreenMask;

	public GameObject FloorTutorial;


	public Animator IntroAni;

	public UITutorialLockGauge LockGauge;
	[Space(10f)]
	public Button BeastCreator;

	public UIScenario Scenario { get; set; }

	public bool FlagInitBeforeBattle { get; set; }

	public bool FlagInitBeforeMainMenu { get; set; }

	public bool FlagInitBeforeLevelUp { get; set; }

	public bool FlagInitReturnToLobby { get; set; }

	public void Initialize()
    {
        ScenarioBook = new Dictionary<eTutorial, UIScenario>();
        
        ScenarioBook.Add(eTutorial.Intro, new UIScenarioIntro());

        ScenarioBook.Add(eTutorial.LearnCreate, new UIScenarioLearnCreate());
        ScenarioBook.Add(eTutorial.LearnUnion, new UIScenarioLearnUnion());
        ScenarioBook.Add(eTutorial.LearnLock, new UIScenarioLearnLock());

        ScenarioBook.Add(eTutorial.BattleScreen, new UIScenarioBattleScreen());
        
        ScenarioBook.Add(eTutorial.LearnSlot, new UIScenarioLearnSlot());
        ScenarioBook.Add(eTutorial.MainMenu, new UIScenarioMainMenu());

        ScenarioBook.Add(eTutorial.LearnBeastLevelUp, new UIScenarioLearnBeastLevelUp());
    
        ScenarioBook.Add(eTutorial.ReturnToLobby, new UIScenarioReturnToLobby());

        // The stored value is cast to eTutorial. StartScenario's dictionary lookup throws
        // KeyNotFoundException for any step that has no registered scenario.
        eTutorial step = (eTutorial)UserProperty.Tutorial;
        StartScenario(step);
    }

    public void DestroyTutorial()
    {
        Destroy(UpperScreenMask.gameObject);
        Destroy(gameObject);
    }

    public void StartScenario(eTutorial step)
    {
        Scenario = ScenarioBook[step];
        // Ready runs at once, before the coroutine starts, so setup is finished before
        // PlayScenario waits a frame and starts Film.
        Scenario.Ready();
        StartCoroutine(PlayScenario());
    }

    IEnumerator PlayScenario()
    {
        yield return null;
        yield return Scenario.Film();

        if(Scenario.NextEpisode != eTutorial.LastEpisode)
        {
            Scenario.PlayNext(Scenario.NextEpisode);
        }
        else
        {
            UserProperty.Tutorial = 2000;
            App.Instance.RequestWaitBackkey = 0;
            DestroyTutorial();
        }
    }
}
