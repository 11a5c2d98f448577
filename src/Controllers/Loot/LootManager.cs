using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers.Loot
{
    /// <summary>
    /// Optional scene object whose direct children are the island's loot crates. Each load fills
    /// every crate anew with loot for the days survived and the player's luck.
    /// </summary>
    public class LootManager : MonoBehaviour
    {
        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        /// <summary>
        /// Makes each direct child a loot crate (adding a LootInventoryBox where the child has
        /// none) and fills it. Init must come first.
        /// </summary>
        public void SpawnLoot()
        {
            foreach (Transform spawnPoint in transform)
            {
                var crate = spawnPoint.GetComponent<LootInventoryBox>();
                if (crate == null)
                {
                    crate = spawnPoint.gameObject.AddComponent<LootInventoryBox>();
                }
                crate.Init(_gameManager);
            }
        }
    }
}
