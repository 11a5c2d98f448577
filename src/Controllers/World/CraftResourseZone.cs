using System;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models.MultiplayerWorld;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    /// <summary>
    /// Spawn zone for mineable nodes. Each direct child transform is one spawn point, where a node
    /// of ResourcePrefabName appears with AppearPercent% chance, at the child's position and
    /// rotation.
    /// </summary>
    public class CraftResourseZone : MonoBehaviour
    {
        /// <summary>
        /// Percent chance from 0 to 100 per spawn point. With 10 points and 50, five nodes appear
        /// on average.
        /// </summary>
        public float AppearPercent;

        /// <summary>
        /// A key of GameResourcesPaths.Paths: "ResourceRock" or "ResourceWoods".
        /// </summary>
        public string ResourcePrefabName = "ResourceRock";

        protected GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            SpawnResources();
        }

        /// <summary>
        /// Every spawned node gets the prefab name and a random rock type before its Init splits
        /// its contents, and is added to the world pool.
        /// </summary>
        protected virtual void SpawnResources()
        {
            var prefab = _gameManager.ResourcesManager.LoadPrefab(GameResourcesPaths.Paths[ResourcePrefabName]);
            if (prefab == null)
            {
                Debug.LogWarning("Resource zone prefab not defined");
                return;
            }

            var rockTypesCount = Enum.GetValues(typeof(RockType)).Length;

            foreach (Transform spawnPoint in transform)
            {
                if (UnityEngine.Random.Range(0f, 100f) < AppearPercent)
                {
                    var go = Instantiate(prefab, spawnPoint.position, spawnPoint.rotation);
                    var spawner = go.GetComponent<CraftResourceSpawner>();
                    spawner.PrefabName = ResourcePrefabName;
                    spawner.RockType = (RockType)UnityEngine.Random.Range(0, rockTypesCount);
                    spawner.Init(_gameManager);
                    WorldObjectsPool.AddResourceSpawner(spawner);
                }
            }
        }
    }
}
