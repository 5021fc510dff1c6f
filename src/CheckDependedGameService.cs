/*
 * Runs the game-service login step: it connects as a title-page access, waits frame by frame for
 * the connect callback, then broadcasts on OnFinishGameServiceCheckBroadcater whether or not login
 * succeeded.
 */
using System.Collections;
using Allanex.Service;
using UnityEngine;

public class CheckDependedGameService : MonoBehaviour
{
    bool isGameServiceProcessComplete;

    Broadcaster.MIC onGameServiceCheckFinishMIC = new Broadcaster.MIC();
    public Broadcaster OnFinishGameServiceCheckBroadcater { get { return onGameServiceCheckFinishMIC.Broadcaster; } }

    Broadcaster.MIC onAllProcessedPassMIC = new Broadcaster.MIC();
    public Broadcaster OnAllProcessedPassBroadcater { get { return onAllProcessedPassMIC.Broadcaster; } }

    public void CheckGameService()
    {
        StartCoroutine(checkGameService());
    }

    IEnumerator checkGameService()
    {
        GameService gameService = App.Instance.GameService;
        gameService.Connect(onConnectFinish, true);

        // No timeout: if the platform never calls back, the broadcast never happens. In the
        // editor, GameService.Connect calls back with false before this loop, so it ends at once.
        while (!isGameServiceProcessComplete)
        {
            yield return null;
        }

        onGameServiceCheckFinishMIC.Say();
    }

    void onConnectFinish(bool isConnectSuccess)
    {
        isGameServiceProcessComplete = true;
    }
}
