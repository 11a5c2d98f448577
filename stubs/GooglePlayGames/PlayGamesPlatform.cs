// Stand-in for Google Play Games (GooglePlayGames): the user stays signed out. Authenticate reports
// false; achievements, scores, real-time rooms and saved games report failure; UI calls do nothing.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform _instance;

        private readonly ILocalUser _localUser = new SignedOutUser();
        private readonly IRealTimeMultiplayerClient _realTime = new SignedOutRealTimeClient();
        private readonly ISavedGameClient _savedGame = new SignedOutSavedGameClient();

        private PlayGamesPlatform()
        {
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PlayGamesPlatform();
                }
                return _instance;
            }
        }

        /// <summary>Sets up the instance with the given configuration (nothing to set up here).</summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
        }

        /// <summary>Makes Play Games the active social platform and returns it.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return _localUser; }
        }

        public IRealTimeMultiplayerClient RealTime
        {
            get { return _realTime; }
        }

        public ISavedGameClient SavedGame
        {
            get { return _savedGame; }
        }

        /// <summary>Sign-in fails: the callback gets false.</summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            Report(callback);
        }

        public void SignOut()
        {
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Report(callback);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            Report(callback);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Report(callback);
        }

        public void ShowAchievementsUI()
        {
        }

        public void ShowLeaderboardUI()
        {
        }

        private static void Report(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>What the game asks Play Games for (saved games); nothing is kept here.</summary>
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
