using System.Collections;
using UnityEngine;

/// <summary>
/// Auto-create panel: on a real-time timer it asks the beast creator to summon one beast from its
/// stock, as a tap on the creator does.
/// </summary>
public class UIAutoCreator : UIAutoFunc
{
    const float ticTime = 0.1f;

    /// <summary>
    /// The creator's own message for a lobby with no free room.
    /// </summary>
    const int LOBBY_FULL_STRING_ID = 51300010;

    public override void Initialze()
    {
        base.Initialze();

        // A feature level of zero hides the whole panel; the first purchase starts it later.
        int level = UserProperty.LobbyFuncLevel[eLobbyStatus.AutoCreate].Value;
        if (level > 0)
        {
            StartAuto();
        }
        else
        {
            gameObject.SetActive(false);
        }
        SetAutoState();
        // The toggle only flips the stored flag; the running timer holds while it is off.
        ActiveButton.onClick.AddListener(() =>
        {
            UserProperty.ActiveAutoCreate = !UserProperty.ActiveAutoCreate;
            SetAutoState();
        });
    }

    public void SetAutoState()
    {
        if (UserProperty.ActiveAutoCreate)
        {
            EnableAuto();
        }
        else
        {
            DisableAuto();
        }
    }

    public override IEnumerator AutoAction()
    {
        float elapsedTime = 0.0f;
        // Re-read every tick so a level-up takes effect mid-count.
        float autoCreateTime = GameHost.GameDB.LobbyStatusDic[eLobbyStatus.AutoCreate];

        Process.value = 0.0f;
        while (true)
        {
            while (elapsedTime < autoCreateTime)
            {
                yield return new WaitForSecondsRealtime(ticTime);
                elapsedTime += ticTime;

                autoCreateTime = GameHost.GameDB.LobbyStatusDic[eLobbyStatus.AutoCreate];
                Process.value = elapsedTime / autoCreateTime;

                while (isOnHold())
                {
                    yield return null;
                }
            }

            // With the creator's stock empty the gauge stays full until the creator has refilled
            // one beast, so no turn is lost.
            while (UserProperty.CreatorStack.Value <= 0 || isOnHold())
            {
                yield return null;
            }

            ExecuteAutoCreate();
            elapsedTime = 0.0f;
            yield return null;

            Process.value = 0.0f;
            while (isOnHold())
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Summons at a random spot inside the fence; a full lobby shows the state message instead
    /// and the stock is kept.
    /// </summary>
    public void ExecuteAutoCreate()
    {
        if (GameHost.GameDB.HasEmptyRoomLobby == false)
        {
            StateString.ChangeStringID(LOBBY_FULL_STRING_ID);
            ShowStateText();
            return;
        }

        Vector2 spawnPos = GameHost.Bind.Lobby.GetRandomPosInsideFence(3f);
        GameHost.Bind.Lobby.BeastCreator.RequestSummon(spawnPos);
    }

    /// <summary>
    /// The timer holds while the game is paused or the player has switched auto-create off.
    /// </summary>
    private bool isOnHold()
    {
        return App.Instance.IsPaused || !UserProperty.ActiveAutoCreate;
    }
}
