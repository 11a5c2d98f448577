/*
 * Maps AchievementType values to achievement id strings and forwards unlock, increment and UI
 * requests to the social platform. Every method except ResetAchievements returns silently when the
 * local user is not authenticated. Results are ignored through empty callbacks.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Assets.Scripts.Models
{
    public class Achievements
    {
        /// <summary>
        /// The constructor copies these id values into the dictionary. Reassigning a field after
        /// construction does not change which id a type reports.
        /// </summary>
        public string BeginnerHunter = "ACHIEVEMENT_ID_BEGINNER_HUNTER";
        public string Hunter = "ACHIEVEMENT_ID_HUNTER";
        public string ProfessionalHunter = "ACHIEVEMENT_ID_PROFESSIONAL_HUNTER";
        public string Miner = "ACHIEVEMENT_ID_MINER";
        public string Firemage = "ACHIEVEMENT_ID_FIREMAGE";
        public string Lumberjack = "ACHIEVEMENT_ID_LUMBERJACK";
        public string Watermage = "ACHIEVEMENT_ID_WATERMAGE";
        public string Workman = "ACHIEVEMENT_ID_WORKMAN";
        public string Bowman = "ACHIEVEMENT_ID_BOWMAN";
        public string Richman = "ACHIEVEMENT_ID_RICHMAN";
        public string RabbitLover = "ACHIEVEMENT_ID_RABBIT_LOVER";

        private Dictionary<AchievementType, string> _typeToIDictionary; 

        public Achievements()
        {
            _typeToIDictionary = new Dictionary<AchievementType, string>();
            _typeToIDictionary[AchievementType.BeginnerHunter] = BeginnerHunter;
            _typeToIDictionary[AchievementType.Hunter] = Hunter;
            _typeToIDictionary[AchievementType.ProfessionalHunter] = ProfessionalHunter;
            _typeToIDictionary[AchievementType.Miner] = Miner;
            _typeToIDictionary[AchievementType.Firemage] = Firemage;
            _typeToIDictionary[AchievementType.Lumberjack] = Lumberjack;
            _typeToIDictionary[AchievementType.Watermage] = Watermage;
            _typeToIDictionary[AchievementType.Workman] = Workman;
            _typeToIDictionary[AchievementType.Bowman] = Bowman;
            _typeToIDictionary[AchievementType.Richman] = Richman;
            _typeToIDictionary[AchievementType.RabbitLover] = RabbitLover;
        }

        /// <summary>
        /// Social.Active is cast to PlayGamesPlatform, so this requires Google Play Games to be the
        /// active platform.
        /// </summary>
        public void ShowUI()
        {
            if (!Social.localUser.authenticated)
                return;

            ((PlayGamesPlatform)Social.Active).ShowAchievementsUI();
        }

        private void Increment(string achievementId, int amount = 1)
        {
            if (!Social.localUser.authenticated)
                return;

            // Adds amount steps to an incremental achievement.
            PlayGamesPlatform.Instance.IncrementAchievement(achievementId, amount, success => { });
        }

        private void Unlock(string achievementsId)
        {
            if (!Social.localUser.authenticated)
                return;

            // Reporting 100.0 completes the achievement in one call.
            Social.ReportProgress(achievementsId, 100.0, success => { });
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for any type the constructor did not
        /// map.
        /// </summary>
        public void IncrementByType(AchievementType achievementType, int amount = 1)
        {
            Increment(_typeToIDictionary[achievementType], amount);
        }

        public void UnlockByType(AchievementType achievementType)
        {
            Unlock(_typeToIDictionary[achievementType]);
        }

        public void ResetAchievements()
        {
            // This goes through the Game Center platform, not Play Games, and skips the
            // authentication check.
            UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ResetAllAchievements(success => { });
        }
    }
}
