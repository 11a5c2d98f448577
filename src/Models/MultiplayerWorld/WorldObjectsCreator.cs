/*
 * Places networked objects in the scene and keeps them in step with other players. Local calls
 * create or remove an object, record it in the static WorldObjectsPool and, when
 * MainMultiplayerController reports being online, send a reliable JSON message. The Incoming
 * handlers apply received messages to the scene and pool. CreateWorldItemIncoming reuses
 * CreateWorldItem with the received global id, which suppresses the broadcast whenever that id is
 * not -1. Each create handler then resets the pool's next free id for its kind of object. Init
 * must run first, since most methods reach the scene through the stored GameManager.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models.Animals;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Common;
using Assets.Scripts.Multiplayer.JsonMessages;
using Assets.Scripts.UI;
using UnityEngine;


namespace Assets.Scripts.Models.MultiplayerWorld
{
    public class WorldObjectsCreator : MonoBehaviour
    {
        private GameManager _gameManager;
        /// <summary>
        /// Caches spawner prefabs loaded by CreateResourceSpawnersIncoming, keyed by prefab name,
        /// so each prefab is loaded through Resources only once for this creator.
        /// </summary>
        private Dictionary<string, GameObject> _prefabsDictionary = new Dictionary<string, GameObject>();

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        /// <summary>
        /// Places one item stack in the world. An itemId of -1 marks a local drop: the pool assigns
        /// the next FreeId, the player sees a drop notice and, if online, the item is broadcast.
        /// Any other id is kept as given, with no notice and no message.
        /// </summary>
        public void CreateWorldItem(ItemHolder item, Vector3 position, Vector3 rotation = default(Vector3), int itemId = -1)
        {
            GameObject worldItemObject = null;
            WorldItem newWorldItem = null;
            // An empty Prefab name and a failed instantiation both fall through to the
            // DefaultPrefab below.
            if (!string.IsNullOrEmpty(item.Item.Prefab))
            {
                worldItemObject = _gameManager.ResourcesManager.Instantiate(item.Item.Prefab);
            }

            if (worldItemObject == null)
            {
                worldItemObject = _gameManager.ResourcesManager.Instantiate(item.Item.DefaultPrefab);
                // Only the default prefab gets ItemType set here; a specific prefab keeps whatever
                // its own WorldItem already carries.
                worldItemObject.GetComponent<WorldItem>().ItemType = item.Item.Name;
            }


            newWorldItem = worldItemObject.GetComponent<WorldItem>();
            newWorldItem.Amount = item.Amount;

            newWorldItem.LocalizationName = item.Item.LocalizedName;
            newWorldItem.CurrentDurability = item.Item.CurrentDurability;
            // Only fluid cans carry a fluid level; for other items FluidAmount is left as the
            // prefab has it.
            if (item.Item is FluidCanItem)
            {
                newWorldItem.FluidAmount = (item.Item as FluidCanItem).FluidAmount;
            }
            newWorldItem.Init(_gameManager);
            newWorldItem.AmmoAmount = item.AmmoAmount;

            if (itemId != -1)
            {
                newWorldItem.GlobalId = itemId;
            }
            worldItemObject.transform.position = position;
            worldItemObject.transform.rotation = Quaternion.Euler(rotation);
            // With itemId -1 the pool picks the key from FreeId and writes it to GlobalId. For
            // example, FreeId 12 gives the item id 12 and leaves FreeId at 13.
            WorldObjectsPool.AddWorldItem(newWorldItem, itemId);

            if (itemId == -1)
            {
                string message = string.Format(Localization.Get("item_was_dropped_on_the_ground"), Localization.Get(item.Item.LocalizedName));
                _gameManager.Player.Interface.MainHud.InfoLog.ShowText(message);
            }

            // The message is built after AddWorldItem, so newWorldItem already holds its
            // pool-assigned GlobalId when it is passed to BuildMessage.
            if (itemId == -1 && _gameManager.MainMultiplayerController.IsOnline())
            {
                var jsonMsg = FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateWorldItem", new List<WorldItem>() { newWorldItem });
                var sJson = fastJSON.JSON.Instance.ToJSON(jsonMsg);
                _gameManager.MainMultiplayerController.SendReliableJsonMessage(sJson);
            }
        }

        /// <summary>
        /// Recreates each item in the message from its item id and amount, at the sent position and
        /// rotation, under the sender's global id.
        /// </summary>
        public void CreateWorldItemIncoming(JM_CreateWorldItem  message)
        {
            int maxId = 0;

            foreach (var command in message.Items)
            {
                ItemHolder itemHolder = new ItemHolder(FactoryManager.ItemBaseFactory.GetItem(command.ItemId), command.ItemAmount);

                CreateWorldItem(itemHolder, new Vector3(command.PosX, command.PosY, command.PosZ),
                    new Vector3(command.RotX, command.RotY, command.RotZ), command.GlobalItemId);
                // Tracks the highest id received so the free id can be derived when the sender
                // supplies none.
                if (command.GlobalItemId > maxId)
                {
                    maxId = command.GlobalItemId;
                }
                ConsoleLogger.Instance.ShowLogText("CreateWorldItem");
            }

            // A sender value other than -1 is taken as is. Otherwise the next id follows the
            // highest received: ids 3, 9 and 4 give FreeId 10, and an empty list gives 1.
            if (message.CurrentFreeId != -1)
            {
                WorldObjectsPool.FreeId = message.CurrentFreeId;
            }
            else
            {
                WorldObjectsPool.FreeId = maxId + 1;
            }
        }

        /// <summary>
        /// Only updates the local pool, which destroys each item and logs unknown ids as errors.
        /// Nothing is sent, so a received removal is not echoed back.
        /// </summary>
        public void RemoveWorldItemIncoming(JM_RemoveWorldItem message)
        {
            foreach (var id in message.ItemIds)
            {
                WorldObjectsPool.RemoveWorldItem(id);
            }
        }

        /// <summary>
        /// Sends the removal first, while the item still exists and is registered, then removes it
        /// locally, where the pool destroys it.
        /// </summary>
        public void RemoveWorldItem(WorldItem item)
        {
            if (_gameManager.MainMultiplayerController.IsOnline())
            {
                var jsonMsg = FactoryManager.JsonMessageFactory.BuildMessage("JM_RemoveWorldItem", new List<WorldItem>() { item });
                var sJson = fastJSON.JSON.Instance.ToJSON(jsonMsg);
                _gameManager.MainMultiplayerController.SendReliableJsonMessage(sJson);
            }
            WorldObjectsPool.RemoveWorldItem(item.GlobalId);
        }

        /// <summary>
        /// Spawns the item's ground-placement prefab and hands it to
        /// GroundPlacedItemsController.ItemPlaced without a global id. globalId is not passed on;
        /// it only decides broadcasting, and any value other than -1 suppresses the message.
        /// </summary>
        public void CreateGroundPlacementObject(ItemBase item, Vector3 position, Vector3 rotation, int globalId = -1)
        {
            // If GroundPlacementPrefab names no resource, Resources.Load returns null and the
            // Instantiate call below throws.
            var prefab = Resources.Load<GameObject>(item.GroundPlacementPrefab);

            var newObject = Instantiate(prefab);
            newObject.transform.position = position;
            newObject.transform.rotation = Quaternion.Euler(rotation);

            _gameManager.GroundPlacedItemsController.ItemPlaced(item, newObject);

            // Only objects whose prefab carries an IBaseInteractive component are broadcast;
            // others stay local.
            var interactiveItem = newObject.GetComponent<IBaseInteractive>();

            if (_gameManager.MainMultiplayerController.IsOnline() && interactiveItem != null && globalId == -1)
            {
                var jsonMsg =
                        FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateInteractiveItem",
                            new Dictionary<IBaseInteractive, ItemBase>() { { interactiveItem, item } });
                var sJson = fastJSON.JSON.Instance.ToJSON(jsonMsg);
                _gameManager.MainMultiplayerController.SendReliableJsonMessage(sJson);
            }
        }


        /// <summary>
        /// Follows the same flow as CreateGroundPlacementObject, but uses the farming prefab and
        /// registers with FarmingManager. The broadcast still uses the JM_CreateInteractiveItem
        /// message type.
        /// </summary>
        public void CreateFarmingObject(ItemBase item, Vector3 position, Vector3 rotation, int globalId = -1)
        {
            var prefab = Resources.Load<GameObject>(item.GroundPlacementFarmingPrefab);

            var newObject = Instantiate(prefab);
            newObject.transform.position = position;
            newObject.transform.rotation = Quaternion.Euler(rotation);

            _gameManager.FarmingManager.ItemPlaced(item, newObject);

            var interactiveItem = newObject.GetComponent<IBaseInteractive>();

            if (_gameManager.MainMultiplayerController.IsOnline() && interactiveItem != null && globalId == -1)
            {
                var jsonMsg =
                        FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateInteractiveItem",
                            new Dictionary<IBaseInteractive, ItemBase>() { { interactiveItem, item } });
                var sJson = fastJSON.JSON.Instance.ToJSON(jsonMsg);
                _gameManager.MainMultiplayerController.SendReliableJsonMessage(sJson);
            }
        }

        /// <summary>
        /// Only loads and places the prefab. The object is not registered with any controller or
        /// pool and nothing is sent, so the caller owns the returned object.
        /// </summary>
        public GameObject CreateAirdropObject(string itemId, Vector3 position, Vector3 rotation)
        {
            ItemBase item = FactoryManager.ItemBaseFactory.GetItem(itemId);
            var prefab = Resources.Load<GameObject>(item.GroundPlacementPrefab);

            var newObject = Instantiate(prefab);
            newObject.transform.position = position;
            newObject.transform.rotation = Quaternion.Euler(rotation);

            return newObject;
        }

        /// <summary>
        /// Mirrors CreateGroundPlacementObject for received objects and never broadcasts. It passes
        /// each sender's global id to ItemPlaced, then resets FreeInteractiveObjId by the same rule
        /// as CreateWorldItemIncoming.
        /// </summary>
        public void CreateGroundPlacementObjectIncoming(JM_CreateInteractiveItem message)
        {
            int maxId = 0;
            
            foreach (var groundItem in message.Items)
            {
                var item = FactoryManager.ItemBaseFactory.GetItem(groundItem.ItemId);
                var prefab = Resources.Load<GameObject>(item.GroundPlacementPrefab);
                var newObject = Instantiate(prefab);
                newObject.transform.position = new Vector3(groundItem.PosX, groundItem.PosY, groundItem.PosZ);
                newObject.transform.rotation = Quaternion.Euler(new Vector3(groundItem.RotX, groundItem.RotY, groundItem.RotZ));

                _gameManager.GroundPlacedItemsController.ItemPlaced(item, newObject, groundItem.GlobalItemId);
                if (groundItem.GlobalItemId > maxId)
                {
                    maxId = groundItem.GlobalItemId;
                }

                ConsoleLogger.Instance.ShowLogText("CreateInteractiveObjIncoming");
            }

            if (message.CurrentFreeId != -1)
            {
                WorldObjectsPool.FreeInteractiveObjId = message.CurrentFreeId;
            }
            else
            {
                WorldObjectsPool.FreeInteractiveObjId = maxId + 1;
            }
        }

        /// <summary>
        /// Removal is local only, as for world items, so received removals are not sent out again.
        /// </summary>
        public void RemoveGroundPlacementObjectIncoming(JM_RemoveInteractiveItem message)
        {
            foreach (var id in message.ItemIds)
            {
                WorldObjectsPool.RemoveGroundPlacedItem(id);
            }
        }

        /// <summary>
        /// Broadcasts first, then removes locally, where the pool destroys the object's
        /// MainGameObject.
        /// </summary>
        public void RemoveGroundPlacementObject(IBaseInteractive item)
        {
            if (_gameManager.MainMultiplayerController.IsOnline())
            {
                var jsonMsg = FactoryManager.JsonMessageFactory.BuildMessage("JM_RemoveInteractiveItem", new List<IBaseInteractive>() { item });
                var sJson = fastJSON.JSON.Instance.ToJSON(jsonMsg);
                _gameManager.MainMultiplayerController.SendReliableJsonMessage(sJson);
            }
            WorldObjectsPool.RemoveGroundPlacedItem(item.GlobalId);
        }

        /// <summary>
        /// Uses the same order as RemoveWorldItem: it sends while the spawner is still registered,
        /// then removes it. The pool skips destroying a spawner already in its destroy state.
        /// </summary>
        public void RemoveResourceSpawner(CraftResourceSpawner item)
        {
            if (_gameManager.MainMultiplayerController.IsOnline())
            {
                var jsonMsg = FactoryManager.JsonMessageFactory.BuildMessage("JM_RemoveResourceSpawner", new List<CraftResourceSpawner>() { item });
                var sJson = fastJSON.JSON.Instance.ToJSON(jsonMsg);
                _gameManager.MainMultiplayerController.SendReliableJsonMessage(sJson);
            }
            WorldObjectsPool.RemoveResourceSpawner(item.GlobalId);
        }

        /// <summary>
        /// Builds spawners from received data. Prefab names missing from GameResourcesPaths.Paths
        /// are skipped and do not count toward the highest id. Known names are loaded into
        /// _prefabsDictionary once and reused.
        /// </summary>
        public void CreateResourceSpawnersIncoming(JM_CreateResourceSpawner message)
        {
            int maxId = 0;

            foreach (var spawnerCommand in message.Items)
            {
                if (!_prefabsDictionary.ContainsKey(spawnerCommand.PrefabName))
                {
                    if (!GameResourcesPaths.Paths.ContainsKey(spawnerCommand.PrefabName))
                    {
                        continue;
                    }
                    _prefabsDictionary[spawnerCommand.PrefabName] = Resources.Load<GameObject>(GameResourcesPaths.Paths[spawnerCommand.PrefabName]);
                }
                var newObject = Instantiate(_prefabsDictionary[spawnerCommand.PrefabName],
                    new Vector3(spawnerCommand.PosX, spawnerCommand.PosY, spawnerCommand.PosZ),
                    Quaternion.Euler(new Vector3(spawnerCommand.RotX, spawnerCommand.RotY, spawnerCommand.RotZ)));

                // Every mining setting comes from the message. ResourceType arrives as an integer
                // and is cast to the enum unchecked.
                var resourceSpawner = newObject.GetComponent<CraftResourceSpawner>();
                resourceSpawner.Amount = spawnerCommand.Amount;
                resourceSpawner.MaxMinedAmount = spawnerCommand.MaxMinedAmount;
                resourceSpawner.MinMinedAmount = spawnerCommand.MinMinedAmount;
                resourceSpawner.PrefabName = spawnerCommand.PrefabName;
                resourceSpawner.StepMining = spawnerCommand.StepMining;
                resourceSpawner.GlobalId = spawnerCommand.GlobalItemId;
                resourceSpawner.SelfDestroyWhenEmpty = spawnerCommand.SelfDestroyWhenEmpty;
                resourceSpawner.ResourceType = (CraftResourceType)spawnerCommand.ResourceType;

                // The spawner is registered under the received id before InitGM runs, so it is
                // already in the pool during its own initialisation.
                WorldObjectsPool.AddResourceSpawner(resourceSpawner, resourceSpawner.GlobalId);
                resourceSpawner.InitGM(_gameManager);
                if (spawnerCommand.GlobalItemId > maxId)
                {
                    maxId = spawnerCommand.GlobalItemId;
                }
                ConsoleLogger.Instance.ShowLogText("CreateResSpawner");
            }

            if (message.CurrentFreeId != -1)
            {
                WorldObjectsPool.FreeResSpawnerId = message.CurrentFreeId;
            }
            else
            {
                WorldObjectsPool.FreeResSpawnerId = maxId + 1;
            }
        }

        public void RemoveResourceSpawnerIncoming(JM_RemoveResourceSpawner message)
        {
            foreach (var id in message.ItemIds)
            {
                WorldObjectsPool.RemoveResourceSpawner(id);
            }
        }

        /// <summary>
        /// Animal creation is handed to AnimalsHabitatsAggregator with prefab name, global id and
        /// habitat id. This method only tracks ids and then sets FreeAnimalId the same way as the
        /// other create handlers.
        /// </summary>
        public void CreateAnimalsIncoming(JM_CreateAnimals message)
        {
            int maxId = 0;

            foreach (var animalCommand in message.Animals)
            {
                _gameManager.AnimalsHabitatsAggregator.AddAnimal(animalCommand.PrefabName, animalCommand.GlobalAnimalId, animalCommand.HabitatId);
                ConsoleLogger.Instance.ShowLogText("CreateAnimal");

                if (animalCommand.GlobalAnimalId > maxId)
                {
                    maxId = animalCommand.GlobalAnimalId;
                }
            }

            if (message.CurrentFreeId != -1)
            {
                WorldObjectsPool.FreeAnimalId = message.CurrentFreeId;
            }
            else
            {
                WorldObjectsPool.FreeAnimalId = maxId + 1;
            }
        }
    }
}
