/*
 * Maps each RatingType to a leaderboard id and reports scores through Google Play Games. Nothing
 * is sent while the local user is not authenticated. The constructor copies the public id fields
 * into the dictionary, so changing a field later does not change the id UpdateRating uses. A
 * RatingType without an entry makes the dictionary indexer throw KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Models
{
    public class GooglePlayRatings
    {
        public string DaysOnTheIsland = "LEADERBOARD_ID_DAYS_ON_THE_ISLAND";
        public string BestHunter = "LEADERBOARD_ID_BEST_HUNTER";
        public string BestMiner = "LEADERBOARD_ID_BEST_MINER";
        public string BestWalker = "LEADERBOARD_ID_BEST_WALKER";
        public string SkyscraperOwner = "LEADERBOARD_ID_SKYSCRAPER_OWNER";
        public string BestFarmer = "LEADERBOARD_ID_BEST_FARMER";
        public string BestDriver = "LEADERBOARD_ID_BEST_DRIVER";

        /// <summary>
        /// Keyed by rating type, holding the leaderboard id string filled in by the constructor.
        /// </summary>
        private Dictionary<RatingType, string> _typeToIDictionary;

        public GooglePlayRatings()
        {
            _typeToIDictionary = new Dictionary<RatingType, string>();

            _typeToIDictionary[RatingType.DaysOnTheIsland] = DaysOnTheIsland;
            _typeToIDictionary[RatingType.BestHunter] = BestHunter;
            _typeToIDictionary[RatingType.BestMiner] = BestMiner;
            _typeToIDictionary[RatingType.BestWalker] = BestWalker;
            _typeToIDictionary[RatingType.SkyscraperOwner] = SkyscraperOwner;
            _typeToIDictionary[RatingType.BestFarmer] = BestFarmer;
            _typeToIDictionary[RatingType.BestDriver] = BestDriver;
        }

        public void ShowUI()
        {
            // Returns silently for an unauthenticated user. Otherwise Social.Active is cast to
            // PlayGamesPlatform, and that explicit cast throws InvalidCastException if another
            // platform is active.
            if (!Social.localUser.authenticated)
            {
                return;
            }
            ((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI();
        }

        public void UpdateRating(RatingType ratingType, int score = 1)
        {
            // score defaults to 1 when the caller gives only the type.
            Increment(_typeToIDictionary[ratingType], score);
        }

        private void Increment(string ratingId, int score = 1)
        {
            if (!Social.localUser.authenticated)
            {
                return;
            }

            // score goes straight to ReportScore; nothing here adds it to an earlier value, and
            // the callback drops the success flag.
            GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(score, ratingId, (success) =>
            {
                
            });
        }
    }
}
