/*
 * Maps cleared-stage milestones to achievement ids and forwards unlocks to the shared
 * GameServiceOS; the UI call goes to the UM_GameServiceManager singleton. Initialize must run
 * before Unlock, which reads the table it builds.
 */
using System.Collections.Generic;
using Allanex.Logic;
using SA.Common.Pattern;
using SA.Foundation.Concurrency;
using UnityEngine;

namespace Allanex.Service
{
    public class GameServiceAchievement
    {
        Dictionary<int, string> achievementIds;

        UM_GameServiceManager serviceMgr;
        GameServiceOS gameService;

        public void Initialize(GameServiceOS gameService)
        {
            serviceMgr = Singleton<UM_GameServiceManager>.Instance;
            this.gameService = gameService;
            setIds ();
        }

        public void ShowUI()
        {
            serviceMgr.ShowAchievementsUI ();
        }

        public void Unlock(long maxClearStage)
        {
            if (!gameService.IsConnect ())
                return;

            string achievementKey;
            // Stages without an entry, such as 700 or 900, are ignored; narrowing to int loses
            // nothing for the stages GameService passes, which are at most 2000.
            if (!achievementIds.TryGetValue((int)maxClearStage, out achievementKey))
                return;

            gameService.UnlockAchievement (achievementKey);
        }

        void setIds()
        {
            // Thirteen milestones, each a stage that GameService.ListenToUpdateMaxStage forwards,
            // so every key here is reachable.
            achievementIds = new Dictionary<int, string>
            {
                {10, GameServiceIds.Achievement_ClearStage_10},
                {50, GameServiceIds.Achievement_ClearStage_50},
                {100, GameServiceIds.Achievement_ClearStage_100},
                {200, GameServiceIds.Achievement_ClearStage_200},
                {300, GameServiceIds.Achievement_ClearStage_300},
                {400, GameServiceIds.Achievement_ClearStage_400},
                {500, GameServiceIds.Achievement_ClearStage_500},
                {600, GameServiceIds.Achievement_ClearStage_600},
                {800, GameServiceIds.Achievement_ClearStage_800},
                {1000 , GameServiceIds.Achievement_ClearStage_1000},
                {1200 , GameServiceIds.Achievement_ClearStage_1200},
                {1500 , GameServiceIds.Achievement_ClearStage_1500},
                {2000 , GameServiceIds.Achievement_ClearStage_2000},
            };
        }
    }
}
