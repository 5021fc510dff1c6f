/*
 * Base class for the tutorial episodes. A subclass's Ready sets EpisodeTitle and NextEpisode and
 * calls one of the Befor*Init methods to lay out the lobby and tutorial objects, and its Film
 * coroutine then plays the on-screen sequence. All objects are reached through Master and Bind,
 * which resolve from GameHost.Bind.Lobby on every access. Each Befor*Init disables the touch pads
 * on every call but does the rest of its work only once. That once-only guard is a flag stored on
 * Master, so it is shared by every scenario instance. PlayNext saves the next episode to
 * UserProperty.Tutorial before asking Master to start it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIScenario
{
    /// <summary>
    /// Set by subclasses in Ready; this class only stores EpisodeTitle and NextEpisode and never
    /// reads them.
    /// </summary>
    public eTutorial EpisodeTitle;
    public eTutorial NextEpisode;

    /// <summary>
    /// Not cached, so it always follows whatever lobby GameHost currently binds.
    /// </summary>
    protected UITutorial Master
    {
        get { return Bind.Tutorial; }
    }
    protected SubScene_Lobby Bind
    {
        get { return GameHost.Bind.Lobby; }
    }

    public void DisableTouchPads()
    {
        for (int i = 0; i < Master.TouchPads.Length; i++)
            Master.TouchPads[i].enabled = false;
    }
    public void EnableTouchPads()
    {
        for (int i = 0; i < Master.TouchPads.Length; i++)
            Master.TouchPads[i].enabled = true;
    }

    /// <summary>
    /// Touch pads are disabled on every call, even when the layout below has already been applied.
    /// </summary>
    public void BeforBattleInit()
    {
        DisableTouchPads();

        // The flag lives on Master, so a later scenario that calls this again skips the layout
        // work.
        if (Master.FlagInitBeforeBattle == true)
            return;

        // 잘못하면 버튼이 보이지 않음 ...
        Master.BeastCreator.enabled = false;

        Master.FloorTutorial.transform.position = Bind.FloorMesh.transform.position;
        // Both anchors are pushed outside 0..1 (-0.3 to 1.3), which stretches the lobby area past
        // both screen edges; the battle screen episode later lerps anchorMax down to
        // LobbyHeightRate.
        Bind.LobbyAreaRect.anchorMax = new Vector2(Bind.LobbyAreaRect.anchorMax.x, 1.3f);
        Bind.LobbyAreaRect.anchorMin = new Vector2(Bind.LobbyAreaRect.anchorMin.x, -0.3f);

        Master.Arrow.gameObject.SetActive(false);
        Master.ArrowMove.gameObject.SetActive(false);
        Master.ArrowHold.gameObject.SetActive(false);

        Master.FloorTutorial.SetActive(true);
        Master.UpperScreenMask.gameObject.SetActive(true);
        // The real floor stays hidden while FloorTutorial is shown in its place; the battle screen
        // episode turns it back on when its slide ends.
        Bind.Floor.SetActive(false);
        Master.IntroAni.gameObject.SetActive(false);
        Master.Circle.gameObject.SetActive(false);
        Master.LockGauge.gameObject.SetActive(false);

        // The flag is set only after every step succeeds, so a throw partway through leaves it
        // false and the next call retries.
        Master.FlagInitBeforeBattle = true;
    }

    public void BeforMainMenuInit()
    {
        DisableTouchPads();

        if (Master.FlagInitBeforeMainMenu == true)
            return;

        // Only anchorMin is widened here; anchorMax keeps its current value.
        Bind.LobbyAreaRect.anchorMin = new Vector2(Bind.LobbyAreaRect.anchorMin.x, -0.3f);

        Master.Arrow.gameObject.SetActive(false);
        Master.ArrowMove.gameObject.SetActive(false);
        Master.ArrowHold.gameObject.SetActive(false);

        Master.FloorTutorial.SetActive(false);
        Master.UpperScreenMask.gameObject.SetActive(false);
        Master.IntroAni.gameObject.SetActive(false);
        Master.Circle.gameObject.SetActive(false);
        Master.LockGauge.gameObject.SetActive(false);

        Master.FlagInitBeforeMainMenu = true;
    }

    public void BeforLevelUpInit()
    {
        DisableTouchPads();
        if (Master.FlagInitBeforeLevelUp == true)
            return;

        Master.Arrow.gameObject.SetActive(false);
        Master.ArrowMove.gameObject.SetActive(false);
        Master.ArrowHold.gameObject.SetActive(false);

        Master.FloorTutorial.SetActive(false);
        Master.UpperScreenMask.gameObject.SetActive(false);
        Master.IntroAni.gameObject.SetActive(false);
        Master.Circle.gameObject.SetActive(false);
        Master.LockGauge.gameObject.SetActive(false);

        Master.FlagInitBeforeLevelUp = true;
    }

    public void BeforReturnToLobbyInit()
    {
        DisableTouchPads();

        // The LevelUp controls of these two ItemDic entries are disabled on every call, before the
        // once-only check, unlike the object hiding below.
        var melluControl = GameHost.LobbyRuler.LevelBeast.ItemDic[1000010].LevelUp;
        melluControl.enabled = false;
        var popingControl = GameHost.LobbyRuler.LevelBeast.ItemDic[1000020].LevelUp;
        popingControl.enabled = false;

        if (Master.FlagInitReturnToLobby == true)
            return;

        Master.Arrow.gameObject.SetActive(false);
        Master.ArrowMove.gameObject.SetActive(false);
        Master.ArrowHold.gameObject.SetActive(false);

        Master.FloorTutorial.SetActive(false);
        Master.UpperScreenMask.gameObject.SetActive(false);
        Master.IntroAni.gameObject.SetActive(false);
        Master.Circle.gameObject.SetActive(false);
        Master.LockGauge.gameObject.SetActive(false);

        Master.FlagInitReturnToLobby = true;
    }

    /// <summary>
    /// Only world y is forced to 10; x and z are kept. The battle screen episode calls this every
    /// frame so the creator stays pinned while the layout animates.
    /// </summary>
    public void SetCreatorPos()
    {
        var creator = Master.BeastCreator;
        var pos = creator.transform.position;
        pos.y = 10f;
        creator.transform.position = pos;
    }

    /// <summary>
    /// 단순 튜토리얼 로딩이 아닌 실제 에피소드용도
    /// </summary>
    public virtual void Ready()
    {
    }

    /// <summary>
    /// 실제 camera를 정리하고, 필요한 puppet을 구동시킴. 차후 인트로 및 시나리오의 시작임
    /// </summary>
    public virtual IEnumerator Film()
    {
        yield return null;
    }

    /// <summary>
    /// 시간 조절 등에 필요하며, 인디케이팅, 화면 드러내기 등에 활용할 것!
    /// </summary>
    public IEnumerator FadeInTarget(UnityEngine.UI.Image target)
    {
        // Alpha is zeroed before activation, so no frame shows the image at its previous opacity.
        target.color = new Color(1,1,1,0);
        target.gameObject.SetActive(true);

        // fade
        while(target.color.a < 0.99f)
        {
            // The yield comes before the first increment, so the image renders fully transparent
            // for one frame. Alpha rises 1.5 per real second, so 0 to 0.99 takes about 0.66 s,
            // even when timeScale is 0.
            yield return null;
            Color temp = target.color;
            temp.a += Time.unscaledDeltaTime * 1.5f;
            target.color = temp;
        }

        // The loop can exit anywhere from 0.99 up to just over 1, so alpha is snapped to exactly
        // 1.
        Color final = target.color;
        final.a = 1;
        target.color = final;
    }

    public void PlayNext(eTutorial next)
    {
        // Progress is saved before the start, so a restart inside StartScenario already resumes at
        // the next episode.
        UserProperty.Tutorial = (int)next;
        Master.StartScenario(next);
    }
}
