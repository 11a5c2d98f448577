/*
 * Finds every AnimalHabitatController among its children, initialises each one (which rolls its
 * local spawns) and indexes it by HabitatId. AddAnimal then spawns a specific animal with a given
 * global id in a chosen habitat, marks it server-controlled and registers it in WorldObjectsPool
 * under that id.
 */
using Assets.Scripts.Models.Animals;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Controllers.World
{
    public class AnimalsHabitatsAggregator : MonoBehaviour
    {
        private GameManager _gameManager;

        public Dictionary<int, AnimalHabitatController> IdsToObject = new Dictionary<int, AnimalHabitatController>();

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;

            AnimalHabitatController[] habitats = GetComponentsInChildren<AnimalHabitatController>();
            foreach (AnimalHabitatController habitat in habitats)
            {
                habitat.Init(_gameManager);
                // When two habitats share an id, the one initialised later replaces the earlier
                // entry.
                IdsToObject[habitat.HabitatId] = habitat;
            }
        }

        public void AddAnimal(string animalName, int animalId, int habitatId)
        {
            // An unknown habitatId throws KeyNotFoundException, and so does an animal name the
            // habitat has no prefab entry for.
            Animal animal = IdsToObject[habitatId].SpawnAnimal(animalName, animalId);
            animal.IsServerControlled = true;
            Models.MultiplayerWorld.WorldObjectsPool.AddAnimal(animal, animalId);
        }
    }
}
