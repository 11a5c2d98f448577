/*
 * Holds the shared registry of networked world objects in static fields: one dictionary per kind,
 * keyed by global id, and a counter giving each kind's next free id. Add methods store an object
 * under an explicit id or, given -1, under the kind's counter, which they then advance. Remove
 * methods destroy the object, except a spawner already being destroyed, drop its key and log an
 * error for unknown ids. ClearWorld destroys everything and resets every counter to 0. All state
 * is static, so every caller shares the same pools and counters.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models.Animals;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.MapConstructions;
using UnityEngine;

namespace Assets.Scripts.Models.MultiplayerWorld
{
    public class WorldObjectsPool
    {
        /// <summary>
        /// Next id for world items. WorldObjectsCreator overwrites it after receiving items, and
        /// ClearWorld resets it to 0.
        /// </summary>
        public static int FreeId;
        public static int FreeResSpawnerId;
        public static int FreeInteractiveObjId;
        public static int FreeAnimalId;

        public static Dictionary<int, WorldItem> WorldItemsPool = new Dictionary<int, WorldItem>();
        public static Dictionary<int, CraftResourceSpawner> ResourceSpawnersPool = new Dictionary<int, CraftResourceSpawner>();
        /// <summary>
        /// Starts null, unlike WorldItemsPool; the methods below create it on first use.
        /// </summary>
        public static Dictionary<int, IBaseInteractive> InteractiveObjectsPool;
        public static Dictionary<int, ConstructionFoundationController> ConstructionFoundationsPool;
        public static Dictionary<int, Animal> AnimalsPool = new Dictionary<int, Animal>();

        /// <summary>
        /// With globalId -1 the item takes FreeId: FreeId 4 stores the item under 4, sets its
        /// GlobalId to 4 and leaves FreeId at 5. An explicit id replaces any entry already under
        /// that key and leaves FreeId unchanged.
        /// </summary>
        public static void AddWorldItem(WorldItem item, int globalId = -1)
        {
            if (WorldItemsPool == null)
            {
                WorldItemsPool = new Dictionary<int, WorldItem>();
            }

            if (globalId == -1)
            {
                WorldItemsPool[FreeId] = item;
                item.GlobalId = FreeId;
                FreeId++;
            }
            else
            {
                WorldItemsPool[globalId] = item;
                item.GlobalId = globalId;
            }
        }

        /// <summary>
        /// Calls DestroyItem before dropping the key. An id not in the pool only logs an error.
        /// </summary>
        public static void RemoveWorldItem(int globalId)
        {
            if (WorldItemsPool == null)
            {
                WorldItemsPool = new Dictionary<int, WorldItem>();
            }
            if (WorldItemsPool.ContainsKey(globalId))
            {
                WorldItemsPool[globalId].DestroyItem();
                WorldItemsPool.Remove(globalId);
            }
            else
            {
                Debug.LogError("World item with ID " + globalId + " not found");
            }
        }

        /// <summary>
        /// Follows the same id rule as AddWorldItem, drawing from FreeResSpawnerId.
        /// </summary>
        public static void AddResourceSpawner(CraftResourceSpawner item, int globalId = -1)
        {
            if (ResourceSpawnersPool == null)
            {
                ResourceSpawnersPool = new Dictionary<int, CraftResourceSpawner>();
            }

            if (globalId == -1)
            {
                ResourceSpawnersPool[FreeResSpawnerId] = item;
                item.GlobalId = FreeResSpawnerId;
                FreeResSpawnerId++;
            }
            else
            {
                ResourceSpawnersPool[globalId] = item;
                item.GlobalId = globalId;
            }
        }

        public static void RemoveResourceSpawner(int globalId)
        {
            if (ResourceSpawnersPool == null)
            {
                ResourceSpawnersPool = new Dictionary<int, CraftResourceSpawner>();
            }
            if (ResourceSpawnersPool.ContainsKey(globalId))
            {
                // A spawner already in OnDestroyState is not destroyed a second time, but its
                // entry is still removed.
                if (!ResourceSpawnersPool[globalId].OnDestroyState)
                {
                    ResourceSpawnersPool[globalId].DestroyObject();
                }
                ResourceSpawnersPool.Remove(globalId);
            }
            else
            {
                Debug.LogError("World item with ID " + globalId + " not found");
            }
        }

        /// <summary>
        /// Follows the same id rule, drawing from FreeInteractiveObjId, and creates the pool if it
        /// is still null.
        /// </summary>
        public static void AddGroundPlacedItem(IBaseInteractive item, int globalId = -1)
        {
            if (InteractiveObjectsPool == null)
            {
                InteractiveObjectsPool = new Dictionary<int, IBaseInteractive>();
            }

            if (globalId == -1)
            {
                InteractiveObjectsPool[FreeInteractiveObjId] = item;
                item.GlobalId = FreeInteractiveObjId;
                FreeInteractiveObjId++;
            }
            else
            {
                InteractiveObjectsPool[globalId] = item;
                item.GlobalId = globalId;
            }
        }

        public static void RemoveGroundPlacedItem(int globalId)
        {
            if (InteractiveObjectsPool == null)
            {
                InteractiveObjectsPool = new Dictionary<int, IBaseInteractive>();
            }
            if (InteractiveObjectsPool.ContainsKey(globalId))
            {
                // MainGameObject is read before the entry is removed, so the object can still be
                // destroyed after its key is gone.
                var mainObject = InteractiveObjectsPool[globalId].MainGameObject;
                InteractiveObjectsPool.Remove(globalId);
                GameObject.Destroy(mainObject);
            }
            else
            {
                Debug.LogError("Interactive item with ID " + globalId + " not found");
            }
        }

        /// <summary>
        /// Follows the same id rule as AddWorldItem, using FreeAnimalId.
        /// </summary>
        public static void AddAnimal(Animal item, int globalId = -1)
        {
            if (AnimalsPool == null)
            {
                AnimalsPool = new Dictionary<int, Animal>();
            }

            if (globalId == -1)
            {
                AnimalsPool[FreeAnimalId] = item;
                item.GlobalId = FreeAnimalId;
                FreeAnimalId++;
            }
            else
            {
                AnimalsPool[globalId] = item;
                item.GlobalId = globalId;
            }
        }

        /// <summary>
        /// Works pool by pool: it destroys every object, clears the dictionary and resets that
        /// kind's counter to 0, so ids start again from 0 for a new world.
        /// </summary>
        public static void ClearWorld()
        {
            if (WorldItemsPool == null)
            {
                WorldItemsPool = new Dictionary<int, WorldItem>();
            }
            foreach (var item in WorldItemsPool)
            {
                item.Value.DestroyItem();
            }
            WorldItemsPool.Clear();
            FreeId = 0;

            if (ResourceSpawnersPool == null)
            {
                ResourceSpawnersPool = new Dictionary<int, CraftResourceSpawner>();
            }

            foreach (var item in ResourceSpawnersPool)
            {
                item.Value.DestroyObject();
            }

            ResourceSpawnersPool.Clear();
            FreeResSpawnerId = 0;

            if (InteractiveObjectsPool == null)
            {
                InteractiveObjectsPool = new Dictionary<int, IBaseInteractive>();
            }

            foreach (var item in InteractiveObjectsPool)
            {
                GameObject.Destroy(item.Value.MainGameObject);
            }

            InteractiveObjectsPool.Clear();
            FreeInteractiveObjId = 0;

            if (AnimalsPool == null)
            {
                AnimalsPool = new Dictionary<int, Animal>();
            }

            foreach (var item in AnimalsPool)
            {
                item.Value.DestroyObject();
            }

            AnimalsPool.Clear();
            FreeAnimalId = 0;
        }
    }
}
