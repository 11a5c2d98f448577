/*
 * Sets up social services for a GameManager. The constructor adds a GooglePlayServicesController
 * to the GameManager's GameObject and initialises it, then calls FB.Init with two callbacks that
 * only write log lines.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class SocialManager
    {
        private GameManager _gameManager;

        public GooglePlayServicesController GooglePlayServicesController { get; private set; }

        public SocialManager(GameManager gameManager)
        {
            _gameManager = gameManager;

            // The controller lives on the GameManager's own GameObject, so it shares that object's
            // lifetime.
            GooglePlayServicesController = _gameManager.gameObject.AddComponent<GooglePlayServicesController>();
            GooglePlayServicesController.Init(_gameManager);

            FB.Init(this.OnInitComplete, this.OnHideUnity);
        }

        private void OnInitComplete()
        {
            Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
        }

        private void OnHideUnity(bool isGameShown)
        {
            Debug.Log("Is game showing? " + isGameShown);
        }
    }
}
