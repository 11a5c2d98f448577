/*
 * Interactive car hood that toggles the car condition panel for the car assigned through SetCar.
 * Init must run before Use or IsUsing, because it caches the panel from the player's interface.
 * Each use flips the panel between shown and hidden, and IsUsing reports the panel's visibility.
 */
using Assets.Scripts.Controllers.Mechanics;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.UI.CarUi;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics
{
    public class CarHoodController : MonoBehaviour, IBaseInteractive
    {
        private GameManager _gameManager;
        private OihCarController _carController;
        private CarConditionPanel _carConditionPanel;
        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }
        private float _updateTimer;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            MainGameObject = gameObject;
            _carConditionPanel = _gameManager.Player.Interface.CarConditionPanel;
        }

        public void SetCar(OihCarController carController)
        {
            _carController = carController;
        }
        

        public bool Use(PlayerViewController pvc = null)
        {
            if (!_carConditionPanel.IsShowing)
            {
                // The panel is shown before Refresh, so it opens filled with the current car's
                // data. A null car from a missing SetCar call is passed on as is.
                _carConditionPanel.Show();
                _carConditionPanel.Refresh(_carController);
            }
            else
            {
                _carConditionPanel.Hide();
                // Closing the panel also clears the player's current usable object, ending the
                // interaction from the player's side.
                _gameManager.Player.CurrentUsableObject = null;
            }
            // The result is true whether the panel was opened or closed.
            return true;

        }

        public bool IsUsing()
        {
            return _carConditionPanel.IsShowing;
        }
    }
}
