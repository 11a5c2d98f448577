/*
 * Forwards rating updates, with a default score of 1, and the ratings screen to the ratings object
 * reached through the GameManager's social manager; Init must supply the GameManager before either
 * call.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Assets.Scripts.Controllers
{
	public class RatingsController : MonoBehaviour
	{
		private GameManager _gameManager;

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
		}

		public void UpdateRating(RatingType ratingType, int score = 1)
		{
			_gameManager.SocialManager.GooglePlayServicesController.Ratings.UpdateRating(ratingType, score);
		}

		public void ShowUi()
		{
			_gameManager.SocialManager.GooglePlayServicesController.Ratings.ShowUI();
		}
	}
}
