/*
 * Acts as the front for the platform game service chosen by GameServiceFactory, with achievement
 * and leaderboard helpers that share its GameServiceOS instance. Initialize must run first and
 * does its work once; every other method uses gameService. Connect checks the stored login refusal
 * before asking the platform. The two listeners turn stage progress and experience into unlocks
 * and scores only while connected.
 */
using System;
using Allanex.Logic;
using SA.Common.Pattern;
using UnityEngine;

namespace Allanex.Service
{
	public class GameService
	{
		GameServiceOS gameService;
        GameServiceAchievement achievement = new GameServiceAchievement ();
        GameServiceLeaderboard leaderboard = new GameServiceLeaderboard ();
		bool isInitialized;

        public void Initialize()
		{
			if (isInitialized)
				return;
			
			gameService = GameServiceFactory.getGameServiceByOS ();
			gameService.Initialize ();
			achievement.Initialize (gameService);
			leaderboard.Initialize (gameService);

			isInitialized = true;
		}

		public void Connect(Action<bool> onConnectFinish, bool isTitlePageAccess = false)
		{
			// A refusal reports failure at once without contacting the platform; in the editor,
			// CheckHasDeniedLogin always returns true, so this path is always taken.
			bool isHasDeniedLogin = gameService.CheckHasDeniedLogin (isTitlePageAccess);

			if (isHasDeniedLogin)
			{
				onConnectFinish (false);
				return;
			}
            
            gameService.Connect(onConnectFinish, isTitlePageAccess);
		}

		public void Disconnect()
		{

		}

		public void ShowAchievementUI()
		{
			// When not connected, this call only starts a connection and ignores its result; the
			// UI appears on a later call.
			if (!gameService.IsConnect ()) 
			{
				Connect (b => {}, false);
				return;
			}
			achievement.ShowUI ();
		}

		public void ShowLearderboardUI()
		{
			if (!gameService.IsConnect ()) 
			{
                Connect(b => {}, false);
				return;
			}
			leaderboard.ShowUI ();
		}

        public void ListenToUpdateMaxStage()
        {
            if (!gameService.IsConnect())
                return;

            LongEnc maxClearStage = UserProperty.MaxClearStage;
            int remainderValue = 0;

            if(maxClearStage.Value > 2000)
                return;

            // Stages up to 10 pass on multiples of 10, up to 50 on multiples of 50, and above that
            // on multiples of 100. Examples: 10 gives remainder 0 and unlocks; 30 gives 30 and
            // stops; 700 gives 0, but GameServiceAchievement has no 700 entry, so nothing unlocks.
            if(maxClearStage.Value < 11)
            {
                remainderValue = (int)(maxClearStage.Value % 10);
            }
            else if(maxClearStage.Value < 51)
            {
                remainderValue = (int)(maxClearStage.Value % 50);
            }
            else
            {
                remainderValue = (int)(maxClearStage.Value % 100);
            }

            if(remainderValue == 0)
            {
                achievement.Unlock (maxClearStage.Value);
            }
        }

        public void ListenToIncreaseEXP()
        {
            //온보딩 체크
            if (UserProperty.IsOnTutorial)
                return;

            if (!gameService.IsConnect())
                return;

            // Score is the natural log of total experience times 1000, rounded: 1000 EXP gives ln
            // 6.9078 and score 6908, and doubling the experience adds only about 693.
            double a = Math.Log(UserProperty.StackedAccountEXP);
            long b = Convert.ToInt64(a * 1000);
            leaderboard.SubmitScore(b);
        }
	}
}
