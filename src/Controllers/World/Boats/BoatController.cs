/*
 * Makes an object open the world map when used. Start creates the map panel from a Resources
 * prefab through the display manager, initialises it and hides it at once. Use shows the panel if
 * it is hidden and always reports success. IsUsing always returns false.
 */
using UnityEngine;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models;

namespace Assets.Scripts.Controllers.World.Boats
{
    public class BoatController : MonoBehaviour, IBaseInteractive
    {
        private GameManager _gameManager;

        private GameObject _worldMapPrefab;

        private UI.UIView _worldMapPanel;

        public bool OneTimeUse { get; set; }

        public GameObject MainGameObject { get; set; }

        public int GlobalId { get; set; }

        void Start()
        {
            _gameManager = FindObjectOfType<GameManager>();

            _worldMapPrefab = Resources.Load<GameObject>("Prefabs/UI/WorldMapPanel");
            // The panel is created once per boat in Start and hidden right after Init, so Use only
            // has to show it.
            _worldMapPanel = _gameManager.DisplayManager.ShowView(_worldMapPrefab);

            _worldMapPanel.Init(_gameManager);
            _worldMapPanel.Hide();
        }

        /// <summary>
        /// The player argument is ignored. The method returns true whether or not the panel was
        /// already showing.
        /// </summary>
        public bool Use(PlayerViewController pvc=null)
        {
            if (!_worldMapPanel.IsShowing)
            {
                _worldMapPanel.Show();
            }
            return true;
        }

        public bool IsUsing()
        {
            return false;
        }
    }
}
