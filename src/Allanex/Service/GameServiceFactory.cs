/*
 * Picks the GameServiceOS for the running platform: GameServiceiOS on iPhone, GameServiceAndroid
 * on Android, and the no-op GameServiceEditor on every other platform, including the Unity editor.
 */
using UnityEngine;
using Allanex.Logic;

namespace Allanex.Service
{
    public class GameServiceFactory 
    {
        public static GameServiceOS getGameServiceByOS()
        {
            GameServiceOS gameService = null;

            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    gameService = new GameServiceiOS ();
                    break;
                case RuntimePlatform.Android:
                    gameService = new GameServiceAndroid ();
                    break;
                default:
                    gameService = new GameServiceEditor ();
                    break;
            }

            return gameService;
        }
    }
}
