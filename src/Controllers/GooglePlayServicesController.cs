using Assets.Scripts.Models;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Starts Google Play Games with saved games, makes it the social platform and signs the
    /// player in. SocialManager adds it to the GameManager object.
    /// </summary>
    public class GooglePlayServicesController : MonoBehaviour
    {
        private GameManager _gameManager;

        /// <summary>
        /// True once the player has signed in to Play Games. Cloud saves are offered only then.
        /// </summary>
        public bool IsInitialized { get; private set; }

        public Achievements Achievements { get; private set; }

        public GooglePlayRatings Ratings { get; private set; }

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;

            Achievements = new Achievements();
            Ratings = new GooglePlayRatings();

            var config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();

            PlayGamesPlatform.Instance.Authenticate(OnAuthenticated, false);
        }

        private void OnAuthenticated(bool success)
        {
            IsInitialized = success;

            if (!success)
            {
                Debug.Log("Google Play Games sign-in failed.");
            }
        }
    }
}
