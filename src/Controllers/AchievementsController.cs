/*
 * Forwards achievement increments, unlocks and the achievements screen to the Achievements object
 * reached through the GameManager's social manager; Init must run before any other call, because
 * every method uses the stored GameManager.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class AchievementsController : MonoBehaviour
    {
        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public void IncrementAchievement(AchievementType achievementType, int amount = 1)
        {
            // amount defaults to one step.
            _gameManager.SocialManager.GooglePlayServicesController.Achievements.IncrementByType(achievementType, amount);
        }

        public void UnlockAchievement(AchievementType achievementType)
        {
            _gameManager.SocialManager.GooglePlayServicesController.Achievements.UnlockByType(achievementType);
        }

        public void ShowUi()
        {
            _gameManager.SocialManager.GooglePlayServicesController.Achievements.ShowUI();
        }
    }
}
