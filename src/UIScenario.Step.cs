/*
 * Runs the lobby tutorial episodes. Each subclass's Ready sets its EpisodeTitle and NextEpisode
 * and calls a one-time setup helper. Its Film coroutine then places the shared Circle, Arrow,
 * ArrowHold or ArrowMove guide over a target and waits until the player has done the step being
 * taught. Taps go through the full-screen Faker button: a scenario adds a listener that passes the
 * tap on to the real control, counts it and disables Faker until the guide is shown again. Most
 * Film loops check game state once per frame, such as tab selection, lane slot assignment, beast
 * count or the lock flag. Ready in most episodes clears Faker listeners, so listeners from the
 * previous episode cannot fire.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using SmartLocalization;
using System.Collections.Generic;
using Allanex.Service;

/// <summary>
/// Guides the player through two taps on the level-up control of beast 1000020. If main menu tab 2
/// is not selected yet, it first guides the player to that tab.
/// </summary>
public class UIScenarioLearnBeastLevelUp : UIScenarioLearn
{
    LobbyRuler ruler;

    public UIScenarioLearnBeastLevelUp()
    {
    }

    public override void Ready()
    {
        EpisodeTitle = eTutorial.LearnBeastLevelUp;
        NextEpisode = eTutorial.ReturnToLobby;
        BeforLevelUpInit();
        // Starts the episode with no Faker listeners, so only the listeners added in Film respond.
        Faker.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Flow: select tab 2 if needed, block item 1000010's level-up button, then pass two Faker taps
    /// to the target's level-up button, showing the guide again between the taps.
    /// </summary>
    public override IEnumerator Film()
    {
        ruler = GameHost.LobbyRuler;
        int targetBeastID = 1000020;
        long lvUpCost = GameHost.GameDB.GetBeastLevelUpCost(targetBeastID);

        // WaitForSecondsRealtime ignores Time.timeScale, so these pauses still run if game time is
        // scaled or stopped.
        yield return new WaitForSecondsRealtime(0.25f);

        int index = 2;
        UITabMenu mainMenu = GameHost.Bind.Lobby.MainMenu;
        // When tab 2 is already selected, the tab guide is skipped and the flow goes straight to
        // the level-up step.
        if(mainMenu.IsSelectedTabIndex(index) == false)
        {
            Vector3 buttonPos = mainMenu.GetButtonIndex(index).transform.position;
            Circle.transform.position = buttonPos;

            yield return AppearMainMenuGuide();
            // The listener hides the guide and removes itself, so a second tap cannot request the
            // tab again.
            Faker.onClick.AddListener(()=>
            {
                Faker.enabled = false;
                mainMenu.RequestActiveTab(index);

                Circle.gameObject.SetActive(false);
                Arrow.gameObject.SetActive(false);
                Faker.onClick.RemoveAllListeners();
            });
            // Waits frame by frame until the menu reports tab 2 as selected; without a tap the
            // coroutine stays here.
            while(mainMenu.IsSelectedTabIndex(index) == false)
                yield return null;
        }

        yield return null;
        yield return new WaitForSecondsRealtime(0.33f);

        // Disables item 1000010's level-up button so that only the target's button can be used
        // during this step.
        Button kaizuButton = GameHost.LobbyRuler.LevelBeast.ItemDic[1000010].LevelUp;
        kaizuButton.enabled = false;

        int repeatCount = 0;

        Button lvUpButton = GameHost.LobbyRuler.LevelBeast.ItemDic[targetBeastID].LevelUp;
        // The Circle is placed on the target item's cost gauge, not on the button itself.
        Vector3 buttonCenterPos = GameHost.LobbyRuler.LevelBeast.ItemDic[targetBeastID].CostGauge.transform.position;
        Circle.transform.position = buttonCenterPos;
        // Each tap invokes the real button's onClick directly, then hides the guide and counts one
        // level-up.
        Faker.onClick.AddListener(()=>
        {
            Faker.enabled = false;
            lvUpButton.onClick.Invoke();
            Circle.gameObject.SetActive(false);
            Arrow.gameObject.SetActive(false);


            repeatCount++;
        });

        int beforeCount = 0;

        yield return AppearLvButtonGuide();
        // Trace: after the first tap repeatCount is 1 and beforeCount is 0, so beforeCount catches
        // up and the guide fades in again. After the second tap repeatCount is 2, the inner check
        // skips the guide and the loop ends.
        while(repeatCount < 2)
        {
            // Sets the button to disabled again on every frame, so any re-enabling during the step
            // is overridden.
            kaizuButton.enabled = false;

            if(beforeCount < repeatCount)
            {
                beforeCount = repeatCount;

                if(repeatCount < 2)
                {
                    yield return AppearLvButtonGuide();
                }
            }
            yield return null;
        }

        // Hides the guide and drops the level-up listener, so later Faker taps no longer level up
        // the beast.
        Circle.gameObject.SetActive(false);
        Arrow.gameObject.SetActive(false);
        Faker.onClick.RemoveAllListeners();



        yield return new WaitForSecondsRealtime(0.2f);
    }

    /// <summary>
    /// Expects Circle to be positioned already. It sets Circle to 40×40, fades it in, places Arrow
    /// one unit above it and only then enables Faker.
    /// </summary>
    IEnumerator AppearMainMenuGuide()
    {
        Circle.sizeDelta = Vector2.one * 40f;
        yield return FadeInTarget(CircleImg);

        App.Instance.Sound.Fx.Play(eSFXType.UI, "Tutorial_ShowGuideArrow");
        Vector3 arrowPos = Circle.transform.position;
        arrowPos.y += 1f;
        Arrow.position = arrowPos;

        Arrow.gameObject.SetActive(true);
        Faker.enabled = true;
    }

    /// <summary>
    /// Uses Circle's current position, so Film places it on the cost gauge before each call.
    /// </summary>
    IEnumerator AppearLvButtonGuide()
    {
        Circle.sizeDelta = Vector2.one * 40f;
        yield return FadeInTarget(CircleImg);

        App.Instance.Sound.Fx.Play(eSFXType.UI, "Tutorial_ShowGuideArrow");
        Vector3 arrowPos = Circle.transform.position;
        arrowPos.y += 1f;
        Arrow.position = arrowPos;

        Arrow.gameObject.SetActive(true);
        Faker.enabled = true;
    }
}

/// <summary>
/// Teaches summoning. Three guided taps on Master.BeastCreator each request a summon at a different
/// horizontal position.
/// </summary>
public class UIScenarioLearnCreate : UIScenarioLearn
{
    public UIScenarioLearnCreate()
    {
    }

    public override void Ready()
    {
        EpisodeTitle = eTutorial.LearnCreate;
        NextEpisode = eTutorial.LearnUnion;
        BeforBattleInit();
        Faker.onClick.RemoveAllListeners();
        SetCreatorPos();
    }

    public override IEnumerator Film()
    {
        yield return new WaitForSecondsRealtime(0.2f);

        LobbyRuler ruler = GameHost.LobbyRuler;

        Button creator = Master.BeastCreator;
        Vector3 creatorPos = creator.transform.position;
        // The guide circle sits half a unit below the creator's position.
        creatorPos.y -= 0.5f;
        Circle.transform.position = creatorPos;

        int repeatCount = 0;
        float spawnSpaceX = 6f;

        Faker.onClick.AddListener(()=>
        {
            Faker.enabled = false;
            Arrow.gameObject.SetActive(false);

            // Trace with spawnSpaceX 6: tap 0 gives x = -6, tap 1 gives 0, tap 2 gives 6. y is the
            // lowered creator y plus 8 plus a random 0–3.
            float spawnYpos = creatorPos.y + 8f + Random.value * 3f;
            float spawnXpos = -spawnSpaceX + repeatCount * spawnSpaceX;
            // SendMessage calls a method named RequestSummon on components of the creator's
            // GameObject, passing the spawn point. With the default options, Unity logs an error
            // if no component receives it.
            creator.SendMessage("RequestSummon", new Vector2(spawnXpos, spawnYpos));
            repeatCount++;
        });

        int beforeCount = 0;

        yield return AppearGuide();
        // Same tap-counting loop as the level-up episode, but it ends after three summons.
        while(repeatCount < 3)
        {
            if(beforeCount < repeatCount)
            {
                beforeCount = repeatCount;

                if(repeatCount < 3)
                {
                    yield return AppearGuide();
                }
            }

            yield return null;
        }

        Faker.enabled = false;

        // Beast touch is disabled after the summons and before the guide is hidden.
        ruler.RequestBeastTouchDisable();

        Circle.gameObject.SetActive(false);
        Arrow.gameObject.SetActive(false);
        Faker.onClick.RemoveAllListeners();

        yield return new WaitForSecondsRealtime(0.7f);
    }

    /// <summary>
    /// Sizes the circle to 1.2 times the creator's RectTransform size and places the arrow 1.5
    /// units above the circle's center.
    /// </summary>
    IEnumerator AppearGuide()
    {
        Button creator = Master.BeastCreator;
        Vector2 creatorSize = creator.GetComponent<RectTransform>().sizeDelta;

        Circle.sizeDelta = creatorSize * 1.2f;
        yield return FadeInTarget(CircleImg);

        App.Instance.Sound.Fx.Play(eSFXType.UI, "Tutorial_ShowGuideArrow");
        Vector3 arrowPos = Circle.transform.position;
        arrowPos.y += 1.5f;
        Arrow.position = arrowPos;

        Arrow.gameObject.SetActive(true);
        Faker.enabled = true;
    }

}
/// <summary>
/// Teaches locking beast 1000020 by holding on it. LockGauge and the flipped ArrowHold follow the
/// beast until its SelfData.IsLock becomes true.
/// </summary>
public class UIScenarioLearnLock : UIScenarioLearn
{
    public UIScenarioLearnLock()
    {
    }

    public override void Ready()
    {
        EpisodeTitle = eTutorial.LearnLock;
        NextEpisode = eTutorial.BattleScreen;

        BeforBattleInit();
        Faker.onClick.RemoveAllListeners();
        SetCreatorPos();
    }

    public override IEnumerator Film()
    {
        LobbyRuler ruler = GameHost.LobbyRuler;
        ruler.RequestBeastTouchDisable();

        yield return new WaitForSecondsRealtime(0.5f);

        // Find picks the first baby with ID 1000020, and the next line uses it at once, so that
        // beast must already exist.
        BeastSpirit beast = ruler.Babies.Find(b => b.SelfData.ID == 1000020);
        beast.Coll2D.enabled = true;

        Vector3 beastPos = beast.Coll2D.bounds.center;
        Master.LockGauge.transform.position = beastPos;
        Master.LockGauge.gameObject.SetActive(true);

        Vector3 arrowPos = beast.transform.position;
        arrowPos.y -= 1f;
        ArrowHold.transform.position = arrowPos;
        // Rotates the arrow 180° about z and places it one unit below the beast.
        ArrowHold.transform.localRotation = Quaternion.Euler(0, 0, 180);
        ArrowHold.gameObject.SetActive(true);
        App.Instance.Sound.Fx.Play(eSFXType.UI, "Tutorial_ShowGuideArrow");

        // The only exit from this loop is the lock flag turning true.
        while(true)
        {
            yield return null;

            // Gauge and arrow follow the beast only while no button is held. During a press they
            // stay in place, which UITutorialLockGauge relies on because it measures the press and
            // drag against its own position.
            if(Input.GetMouseButton(0) == false)
            {
                beastPos = beast.Coll2D.bounds.center;
                Master.LockGauge.transform.position = beastPos;

                arrowPos = beast.transform.position;
                arrowPos.y -= 1f;
                ArrowHold.transform.position = arrowPos;
            }
            // The flag is checked after the reposition on every frame. The gauge is hidden only
            // when the lock succeeds.
            if(beast.SelfData.IsLock)
            {
                Master.LockGauge.gameObject.SetActive(false);
                break;
            }
        }

        ArrowHold.gameObject.SetActive(false);
        ruler.RequestBeastTouchDisable();

        yield return new WaitForSecondsRealtime(0.5f);
    }
}
/// <summary>
/// Teaches dragging the second baby into lane slot 0. The moving-arrow guide repeats until that
/// slot reports it is assigned.
/// </summary>
public class UIScenarioLearnSlot : UIScenarioLearn
{
    LobbyRuler ruler;

    public UIScenarioLearnSlot()
    {
    }

    public override void Ready()
    {
        EpisodeTitle = eTutorial.LearnSlot;
        NextEpisode = eTutorial.MainMenu;

        BeforMainMenuInit();
        Faker.onClick.RemoveAllListeners();

        ruler = GameHost.LobbyRuler;
        // Touch is disabled in Ready and enabled again in Film once the touch pads are enabled.
        ruler.RequestBeastTouchDisable();
    }

    public override IEnumerator Film()
    {
        yield return null;

        this.EnableTouchPads();
        // Touch pads are enabled except index 2, which stays disabled for this step.
        Master.TouchPads[2].enabled = false;

        ruler.RequestBeastTouchEnable();

        // The Vector3 is converted to Vector2 for sizeDelta, giving a 60×60 circle.
        Circle.sizeDelta = Vector3.one * 60f;
        App.Instance.Sound.Fx.Play(eSFXType.UI, "Tutorial_ShowGuideArrow");

        // Each pass runs AppearGuide until the arrow reaches the slot, then stops and clears the
        // particles. The slot is only checked between passes.
        while(Bind.LaneSlots[0].IsAssigned == false)
        {
            yield return AppearGuide();
            ArrowMove.Stop();
            ArrowMove.Clear();
            ArrowMove.gameObject.SetActive(false);
        }

        ArrowMove.Stop();
        ArrowMove.Clear();
        ArrowMove.gameObject.SetActive(false);

        Circle.gameObject.SetActive(false);

        yield return new WaitForSecondsRealtime(1f);
    }

    IEnumerator AppearGuide()
    {
        // Indexes Babies[1], so at least two babies must exist.
        BeastSpirit beast = GameHost.LobbyRuler.Babies[1];
        Vector3 beastPos = beast.Coll2D.bounds.center;
        beastPos.y += 0.2f;
        Circle.transform.position = beastPos;


        // The circle is hidden while the pointer is held and shown otherwise; the loop below
        // repeats this every frame.
        if(Input.GetMouseButton(0))
        {
            Circle.gameObject.SetActive(false);
        }
        else
        {
            Circle.gameObject.SetActive(true);
        }

        Vector3 arrowPos = Circle.transform.position;
        // z is zeroed so that the movement vector stays in the screen plane.
        arrowPos.z = 0f;
        ArrowMoveT.position = arrowPos;

        UIBeastLaneSlot target = Bind.LaneSlots[0];
        Vector3 targetPos = target.transform.position;
        targetPos.z = 0f;

        Vector3 moveVector = targetPos - arrowPos;
        moveVector.z = 0f;
        // The arrow starts 1.75 units from the circle toward the slot. LookRotation points its
        // forward axis along the movement.
        ArrowMoveT.position += moveVector.normalized * 1.75f;
        ArrowMoveT.rotation = Quaternion.LookRotation(moveVector);
        ArrowMoveT.gameObject.SetActive(true);
        ArrowMove.Play();

        float dist = moveVector.magnitude;
        
        // The guide ends once the arrow is within 0.9 units of the slot.
        while(dist > 0.9f)
        {
            if(Input.GetMouseButton(0))
            {
                Circle.gameObject.SetActive(false);
            }
            else
            {
                Circle.gameObject.SetActive(true);
            }

            beastPos = beast.Coll2D.bounds.center;
            beastPos.y += 0.2f;
            Circle.transform.position = beastPos;

            targetPos = target.transform.position;
            moveVector = targetPos - arrowPos;
            // Factor example: at 60 fps, unscaledDeltaTime × 3 is 0.05, so the arrow moves about
            // 5% of the remaining distance per frame. Assigning the Vector2 result sets z to 0.
            ArrowMoveT.position = Vector2.Lerp(ArrowMoveT.position, targetPos, Time.unscaledDeltaTime * 3f);
            arrowPos = ArrowMoveT.position;

            moveVector = targetPos - arrowPos;
            moveVector.z = 0f;
            ArrowMoveT.rotation = Quaternion.LookRotation(moveVector);
            dist = moveVector.magnitude;

            yield return null;
        }

        yield return new WaitForSecondsRealtime(0.25f);


    }
}
/// <summary>
/// Teaches merging by dragging Babies[0] onto Babies[1]. The guide repeats while more than two
/// babies exist, then the episode waits for the NewBeast window to close.
/// </summary>
public class UIScenarioLearnUnion : UIScenarioLearn
{
    LobbyRuler ruler;

    public UIScenarioLearnUnion()
    {
    }

    public override void Ready()
    {
        EpisodeTitle = eTutorial.LearnUnion;
        NextEpisode = eTutorial.LearnLock;
        BeforBattleInit();
        Faker.onClick.RemoveAllListeners();
    }

    public override IEnumerator Film()
    {
        yield return null;

        ruler = GameHost.LobbyRuler;

        BeastSpirit targetBeast = ruler.Babies[0];
        targetBeast.Coll2D.enabled = true;
        App.Instance.Sound.Fx.Play(eSFXType.UI, "Tutorial_ShowGuideArrow");

        // A merge that brings the count down to two ends the guide loop.
        while(ruler.Babies.Count > 2)
        {
            yield return AppearGuide();
            ArrowMove.Stop();
            ArrowMove.Clear();
            ArrowMove.gameObject.SetActive(false);
        }

        ArrowMove.Stop();
        ArrowMove.Clear();
        ArrowMove.gameObject.SetActive(false);

        Circle.gameObject.SetActive(false);

        yield return null;

        // Beast touch is disabled only after the NewBeast window has closed.
        while(Bind.NewBeast.IsWindowOpen)
        {
            yield return null;
        }

        ruler.RequestBeastTouchDisable();
    }

    IEnumerator AppearGuide()
    {
        BeastSpirit beast = GameHost.LobbyRuler.Babies[0];
        Vector3 beastPos = beast.Coll2D.bounds.center;
        beastPos.y += 0.2f;

        Circle.sizeDelta = Vector3.one * 60f;
        Circle.transform.position = beastPos;

        if(Input.GetMouseButton(0))
        {
            Circle.gameObject.SetActive(false);
        }
        else
        {
            Circle.gameObject.SetActive(true);
        }

        Vector3 arrowPos = Circle.transform.position;
        ArrowMoveT.position = arrowPos;

        BeastSpirit nextBeast = GameHost.LobbyRuler.Babies[1];
        Vector3 targetPos = nextBeast.transform.position;

        Vector3 moveVector = targetPos - arrowPos;
        // If the two beasts are already within 1.5 units, it returns without showing the arrow,
        // and Film's loop calls it again.
        if(moveVector.magnitude < 1.5f) { yield break; }
        ArrowMoveT.position += moveVector.normalized * 1.75f;
        ArrowMoveT.rotation = Quaternion.LookRotation(moveVector);
        ArrowMoveT.gameObject.SetActive(true);
        ArrowMove.Play();

        float dist = moveVector.magnitude;
        
        while(dist > 0.9f)
        {
            // Leaves as soon as a merge brings the count down to two, without waiting for the
            // arrow to arrive.
            if(ruler.Babies.Count <= 2) { yield break; }

            if(Input.GetMouseButton(0))
            {
                Circle.gameObject.SetActive(false);
            }
            else
            {
                Circle.gameObject.SetActive(true);
            }

            beastPos = beast.Coll2D.bounds.center;
            beastPos.y += 0.2f;
            Circle.transform.position = beastPos;

            targetPos = nextBeast.transform.position;
            moveVector = targetPos - arrowPos;
            ArrowMoveT.position = Vector2.Lerp(ArrowMoveT.position, targetPos, Time.unscaledDeltaTime * 3f);
            arrowPos = ArrowMoveT.position;

            moveVector = targetPos - arrowPos;
            ArrowMoveT.rotation = Quaternion.LookRotation(moveVector);
            dist = moveVector.magnitude;

            yield return null;
        }

        yield return new WaitForSecondsRealtime(0.25f);
    }
}
/// <summary>
/// Lowers the lobby area's bottom anchor from its current value to 0 over 1.5 seconds of real time,
/// then enables touch pads and beast touch.
/// </summary>
public class UIScenarioMainMenu : UIScenario
{
    LobbyRuler ruler;

    public UIScenarioMainMenu()
    {
    }

    public override void Ready()
    {
        EpisodeTitle = eTutorial.MainMenu;
        NextEpisode = eTutorial.LearnBeastLevelUp;

        BeforMainMenuInit();

        ruler = GameHost.LobbyRuler;
        ruler.RequestBeastTouchEnable();
    }

    public override IEnumerator Film()
    {
        yield return new WaitForSecondsRealtime(0.5f);



        float targetHeight = 0f;
        float currentHeight = Bind.LobbyAreaRect.anchorMin.y;

        float elapedTime = 0f;
        App.Instance.Sound.Fx.Play(eSFXType.UI, "Tutorial_ShowMainMenu");

        while(elapedTime < 1.5f)
        {
            elapedTime += Time.unscaledDeltaTime;
            // The step grows with elapsed time. At 60 fps it is about 0.084 on the first frame and
            // about 0.108 near 1.5 s. It is capped at 1, so one very long frame snaps straight to
            // the target.
            float tic = Time.unscaledDeltaTime * (5f + elapedTime);
            tic = Mathf.Min(tic, 1f);
            currentHeight = Mathf.Lerp(currentHeight, targetHeight, tic);

            Bind.LobbyAreaRect.anchorMin =
                new Vector2(Bind.LobbyAreaRect.anchorMin.x, currentHeight);

            // SetCreatorPos is called on every frame while the anchor moves.
            SetCreatorPos();
            yield return null;
        }

        // Sets the anchor exactly to 0, because the repeated lerp only approaches the target.
        Bind.LobbyAreaRect.anchorMin =
            new Vector2(Bind.LobbyAreaRect.anchorMin.x, 0f);

        yield return null;

        this.EnableTouchPads();
        ruler.RequestBeastTouchEnable();
    }
}

/// <summary>
/// Adds no behaviour of its own to UIScenario.
/// </summary>
public class UIScenarioWaitForGetGold : UIScenario
{
    public UIScenarioWaitForGetGold()
    {
    }
}

/// <summary>
/// Final episode. It selects tab 0, enables both level-up buttons again, grants resources, shows a
/// splash and starts the online services.
/// </summary>
public class UIScenarioReturnToLobby : UIScenarioLearn
{
    LobbyRuler ruler;

    public UIScenarioReturnToLobby()
    {
    }

    public override void Ready()
    {
        EpisodeTitle = eTutorial.ReturnToLobby;
        NextEpisode = eTutorial.LastEpisode;
        BeforReturnToLobbyInit();

        ruler = GameHost.LobbyRuler;
        Faker.onClick.RemoveAllListeners();
    }

    public override IEnumerator Film()
    {
        int index = 0;
        UITabMenu mainMenu = GameHost.Bind.Lobby.MainMenu;
        if(mainMenu.IsSelectedTabIndex(index) == false)
        {
            Vector3 buttonPos = mainMenu.GetButtonIndex(index).transform.position;
            Circle.transform.position = buttonPos;

            yield return AppearMainMenuGuide();
            Faker.onClick.AddListener(()=>
            {
                Faker.enabled = false;
                mainMenu.RequestActiveTab(index);

                Circle.gameObject.SetActive(false);
                Arrow.gameObject.SetActive(false);
                Faker.onClick.RemoveAllListeners();
            });
            while(mainMenu.IsSelectedTabIndex(index) == false)
                yield return null;
        }

        Button kaizuButton = GameHost.LobbyRuler.LevelBeast.ItemDic[1000010].LevelUp;
        // These buttons may have been disabled in the level-up episode; both are enabled here.
        kaizuButton.enabled = true;

        Button gameraButton = GameHost.LobbyRuler.LevelBeast.ItemDic[1000020].LevelUp;
        gameraButton.enabled = true;

        yield return null;


        yield return new WaitForSecondsRealtime(0.33f);




        // Candy and Meat each increase by 100, while Gold is set to exactly 100.
        UserProperty.Candy.Value += 100;
        UserProperty.Gold.Value = 100;
        UserProperty.Meat.Value += 100;

        App.Instance.UI.ShowSplash(App.Instance.Lang.Word(99999998));
        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_BuyGold");

        EnableTouchPads();
        ruler.RequestBeastTouchEnable();

        yield return null;

        // The game service is initialized and checked only when the network is available, after
        // 1.2 seconds.
        if(PhoneInfo.IsEnableNetwork)
        {
            yield return new WaitForSecondsRealtime(1.2f);

            GameService gameService = App.Instance.GameService;
            gameService.Initialize();

            CheckDependedGameService serviceChecker = GameHost.Bind.GameServiceChecker;
            serviceChecker.CheckGameService();
        }

        yield return null;
        // Ad setup runs whether or not the network check passed.
        GoogleMobileAd.Init();
        App.Instance.ADs.InitializeRewardVideo();
    }

    /// <summary>
    /// Like the level-up episode's guide: 40×40 circle, arrow one unit above, then Faker is
    /// enabled.
    /// </summary>
    IEnumerator AppearMainMenuGuide()
    {
        Circle.sizeDelta = Vector2.one * 40f;
        yield return FadeInTarget(CircleImg);

        App.Instance.Sound.Fx.Play(eSFXType.UI, "Tutorial_ShowGuideArrow");
        Vector3 arrowPos = Circle.transform.position;
        arrowPos.y += 1f;
        Arrow.position = arrowPos;

        Arrow.gameObject.SetActive(true);
        Faker.enabled = true;
    }

}
