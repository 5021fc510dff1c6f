/*
 * Shows the leaderboard UI through the UM_GameServiceManager singleton and forwards scores to the
 * shared GameServiceOS, dropping them while not connected. Initialize must run before either call.
 */
using Allanex.Logic;
using SA.Common.Pattern;
using SA.Foundation.Concurrency;
using UnityEngine;

namespace Allanex.Service
{
    public class GameServiceLeaderboard
    {
        GameServiceOS gameService;
        UM_GameServiceManager serviceMgr;

        public void Initialize(GameServiceOS gameService)
        {
            serviceMgr = Singleton<UM_GameServiceManager>.Instance;
            this.gameService = gameService;
        }

        public void ShowUI()
        {
            serviceMgr.ShowLeaderBoardsUI ();
        }

        public void SubmitScore(long score)
        {
            if (!gameService.IsConnect())
                return;

            gameService.SubmitScore (score);
        }
    }
}
