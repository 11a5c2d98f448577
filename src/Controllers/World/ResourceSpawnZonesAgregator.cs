/*
 * Hands the game manager to each resource spawn zone placed under this object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class ResourceSpawnZonesAgregator : MonoBehaviour
    {	
        private GameManager _gameManager;
        private List<CraftResourseZone> _resourceSpawnZones;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            // GetComponentsInChildren also searches this object and, by default, only active
            // objects. Zones added later or inactive at call time are never initialised.
            _resourceSpawnZones = new List<CraftResourseZone>(GetComponentsInChildren<CraftResourseZone>());
            foreach (var resourceSpawnZone in _resourceSpawnZones)
            {
                resourceSpawnZone.Init(_gameManager);
            }
        }
    }
}
