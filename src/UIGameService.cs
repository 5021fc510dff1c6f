/*
 * Wires the lobby's leaderboard and achievement buttons to open the game service's leaderboard and
 * achievement screens. Each button gets a PointerDown entry that records whether the press counted
 * as a beast click. It also gets a PointerUp entry that opens its screen only when that press was
 * not a beast click. Initialize adds new entries on every call, so calling it twice stacks
 * duplicate handlers.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIGameService
{    
    public void Initialize()
    {
        InitializeGSLeaderBoard();
        InitializeGSAchievement();
    }

    void InitializeGSLeaderBoard()
    {
        var bind = GameHost.Bind.Lobby;

        // Captured by both closures and rewritten on each press, so the release acts on the state
        // sampled when the press began.
        var isBeastClick = false;

        var entry_pointerDown = new EventTrigger.Entry() { eventID = EventTriggerType.PointerDown };
        entry_pointerDown.callback.AddListener((data) => 
        { 
            isBeastClick = GameHost.LobbyRuler.IsOnClickBeast;
        });
        bind.GSLeaderBoard.triggers.Add(entry_pointerDown);

        var entry_pinterUp = new EventTrigger.Entry() { eventID = EventTriggerType.PointerUp };
        entry_pinterUp.callback.AddListener((data) =>
        {
            if (!isBeastClick) {
                App.Instance.GameService.ShowLearderboardUI();
            }
        });
        bind.GSLeaderBoard.triggers.Add(entry_pinterUp);
    }

    void InitializeGSAchievement()
    {
        var bind = GameHost.Bind.Lobby;

        var isBeastClick = false;

        var entry_pointerDown = new EventTrigger.Entry() { eventID = EventTriggerType.PointerDown };
        entry_pointerDown.callback.AddListener((data) => 
        { 
            isBeastClick = GameHost.LobbyRuler.IsOnClickBeast;
        });
        bind.GSAchievement.triggers.Add(entry_pointerDown);

        var entry_pinterUp = new EventTrigger.Entry() { eventID = EventTriggerType.PointerUp };
        entry_pinterUp.callback.AddListener((data) =>
        {
            if (!isBeastClick)
            {
                App.Instance.GameService.ShowAchievementUI();
            }
        });
        bind.GSAchievement.triggers.Add(entry_pinterUp);
    }
}
