/*
 * Plays the boss-clear fireworks and reports when they are done. StartClearFireWork pauses the
 * background music, plays the clear sounds, shows the sky firework and subscribes the stage-change
 * callback. From then on, Update fires each land firework when the rightmost beast reaches that
 * firework's X position. Once every land firework has fired, Update stops and broadcasts, which
 * runs the callback. OnDisable resets all flags and objects so the sequence can run again.
 */
using UnityEngine;

public class BossClearFXHandler : MonoBehaviour
{
    public GameObject SkyFireWork;
    public GameObject[] LandFireWorks;
    /// <summary>
    /// Matches LandFireWorks index for index and is sized once, in Awake.
    /// </summary>
    private bool[] landFireWorkActive;

    public Broadcaster OnBossClearFXFinishBroadcater { get { return onBossClearFXFinishMic.Broadcaster; } }
    Broadcaster.MIC onBossClearFXFinishMic = new Broadcaster.MIC();

    // 이 값을 false로 설정해야 FireWork가 작동하지 않는다
    private bool isStartFireWorkFX;

    private BattleBeastFinder beastFinder;

    // LandFireWorks 배열에 들어있는 모든 오브젝트가 활성화 되었는지 체크
    private bool isFinishLandFireWork
    {
        get
        {
            bool result = false;

            for (int i = 0; i < landFireWorkActive.Length; i++)
            {
                bool fireWorkObj = landFireWorkActive[i];
                if (fireWorkObj == false)
                {
                    // 배열 내에 요구하는 조건에 부합하지 않는 값 존재
                    result = false;
                    break;
                }
                else
                {
                    // 배열 내의 모든 조건에 부합
                    result = true;
                }
            }

            return result;
        }
    }

    private void Awake()
    {
        landFireWorkActive = new bool[LandFireWorks.Length];
        beastFinder = GameHost.BattleBeastGenerator.Finder;
    }

    public void StartClearFireWork(System.Action stageChange)
    {
        App.Instance.Sound.Bgm.Pause(4.7f);
        GameHost.PlaySFX(eSFX_Priority.Normal, "Battle_Boss_Clear");
        GameHost.PlaySFX(eSFX_Priority.Normal, "Battle_Firework_sky");

        OnBossClearFXFinishBroadcater.SubscribeOnce(stageChange);

        isStartFireWorkFX = true;
        SkyFireWork.SetActive(true);
    }

    private void Update()
    {
        if (isStartFireWorkFX == false)
            return;

        Beast targetBeast = beastFinder.FindMostRightSideBeast;
        Vector3 beastPos = targetBeast.transform.position;

        for (int i = 0; i < LandFireWorks.Length; i++)
        {
            if (landFireWorkActive[i]) // 이미 코루틴 실행 했음
                continue;

            Vector3 targetLandFireWorkPos = LandFireWorks[i].transform.position;

            // A firework fires once the beast's X is at or past its own X. Its flag then skips it
            // on later frames, so each firework plays its sound once.
            if (beastPos.x >= targetLandFireWorkPos.x)
            {
                LandFireWorks[i].SetActive(true);
                landFireWorkActive[i] = true;

                // Index 0 plays "Battle_Firework_land_01" and index 1 plays
                // "Battle_Firework_land_02".
                string name = "Battle_Firework_land_0" + (i + 1);
                GameHost.PlaySFX(eSFX_Priority.Normal, name);
            }
        }

        if (isFinishLandFireWork)
        {
            // 지상 폭죽 모두 활성화 했음
            isStartFireWorkFX = false;
            // The start flag is cleared before broadcasting, which keeps Update from broadcasting
            // again on the next frame.
            onBossClearFXFinishMic.Say();
        }
    }

    private void OnDisable()
    {
        isStartFireWorkFX = false;

        SkyFireWork.SetActive(false);
        for (int i = 0; i < LandFireWorks.Length; i++)
        {
            landFireWorkActive[i] = false;
            LandFireWorks[i].SetActive(false);
        }
    }
}
