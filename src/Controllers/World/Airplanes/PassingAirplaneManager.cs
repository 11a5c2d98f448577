/*
 * Holds one PassingAirplane. Init passes the GameManager to it, and ActivateAirplane starts a
 * flight with the given reward level.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Airplanes
{
    public class PassingAirplaneManager : MonoBehaviour
    {
        public PassingAirplane AirplaneModel;

        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            AirplaneModel.Init(_gameManager);
        }

        public void ActivateAirplane(int maxRewardLevel=0)
        {
            // Calling this mid-flight restarts the flight from its start point.
            AirplaneModel.StartFlight(maxRewardLevel);
        }
    }
}
