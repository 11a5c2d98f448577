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
        private Dictionary<string, GameObject> _prefabsDictionary = new Dictionary<string, GameObject>();

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public void CreateWorldItem(ItemHolder item, Vector3 position, Vector3 rotation = default(Vector3), int itemId = -1)
        {
            GameObject prefab = null;
            WorldItem newWorldItem = null;
            if (!string.IsNullOrEmpty(item.Item.Prefab))
            {
                prefab = _gameManager.ResourcesManager.Instantiate(item.Item.Prefab);
            }

            if (prefab == null)
            {
                prefab = _gameManager.ResourcesManager.Instantiate(item.Item.DefaultPrefab);
                prefab.GetComponent<WorldItem>().ItemType = item.Item.Name;
            }


            newWorldItem = prefab.GetComponent<WorldItem>();
            newWorldItem.Amount = item.Amount;

            newWorldItem.LocalizationName = item.Item.LocalizedName;
            newWorldItem.CurrentDurability = item.Item.CurrentDurability;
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
            prefab.transform.position = position;
            prefab.transform.rotation = Quaternion.Euler(rotation);
            WorldObjectsPool.AddWorldItem(newWorldItem, itemId);

            if (itemId == -1)
            {
                string message = string.Format(Localization.Get("item_was_dropped_on_the_ground"), Localization.Get(item.Item.LocalizedName));
                _gameManager.Player.Interface.MainHud.InfoLog.ShowText(message);
            }

            if (itemId == -1 && _gameManager.MainMultiplayerController.IsOnline())
            {
                var message1 = FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateWorldItem", new List<WorldItem>() { newWorldItem });
                var sJson = fastJSON.JSON.Instance.ToJSON(message1);
                _gameManager.MainMultiplayerController.SendReliableJsonMessage(sJson);
            }
        }

        public void CreateWorldItemIncoming(JM_CreateWorldItem  message)
        {
            int maxId = 0;

            foreach (var command in message.Items)
            {
                ItemHolder itemHolder = new ItemHolder(FactoryManager.ItemBaseFactory.GetItem(command.ItemId), command.ItemAmount);

                CreateWorldItem(itemHolder, new Vector3(command.PosX, command.PosY, command.PosZ),
                    new Vector3(command.RotX, command.RotY, command.RotZ), command.GlobalItemId);
                if (command.GlobalItemId > maxId)
                {
                    maxId = command.GlobalItemId;
                }
                ConsoleLogger.Instance.ShowLogText("CreateWorldItem");
            }

            if (message.CurrentFreeId != -1)
            {
                WorldObjectsPool.FreeId = message.CurrentFreeId;
            }
            else
            {
                WorldObjectsPool.FreeId = maxId + 1;
            }
        }

        public void RemoveWorldItemIncoming(JM_RemoveWorldItem message)
        {
            foreach (var id in message.ItemIds)
            {
                WorldObjectsPool.RemoveWorldItem(id);
            }
        }

        public void RemoveWorldItem(WorldItem item)
        {
            if (_gameManager.MainMultiplayerController.IsOnline())
            {
                var message1 = FactoryManager.JsonMessageFactory.BuildMessage("JM_RemoveWorldItem", new List<WorldItem>() { item });
                var sJson = fastJSON.JSON.Instance.ToJSON(message1);
                _gameManager.MainMultiplayerController.SendReliableJsonMessage(sJson);
            }
            WorldObjectsPool.RemoveWorldItem(item.GlobalId);
        }

        public void CreateGroundPlacementObject(ItemBase item, Vector3 position, Vector3 rotation, int globalId = -1)
        {
            var prefab = Resources.Load<GameObject>(item.GroundPlacementPrefab);

            var newObject = Instantiate(prefab);
            newObject.transform.position = position;
            newObject.transform.rotation = Quaternion.Euler(rotation);

            _gameManager.GroundPlacedItemsController.ItemPlaced(item, newObject);

            var interactiveItem = newObject.GetComponent<IBaseInteractive>();

            if (_gameManager.MainMultiplayerController.IsOnline() && interactiveItem != null && globalId == -1)
            {
                var message1 =
                        FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateInteractiveItem",
                            new Dictionary<IBaseInteractive, ItemBase>() { { interactiveItem, item } });
                var sJson = fastJSON.JSON.Instance.ToJSON(message1);
                _gameManager.MainMultiplayerController.SendReliableJsonMessage(sJson);
            }
        }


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
                var message1 =
                        FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateInteractiveItem",
                            new Dictionary<IBaseInteractive, ItemBase>() { { interactiveItem, item } });
                var sJson = fastJSON.JSON.Instance.ToJSON(message1);
                _gameManager.MainMultiplayerController.SendReliableJsonMessage(sJson);
            }
        }

        public GameObject CreateAirdropObject(string itemId, Vector3 position, Vector3 rotation)
        {
            ItemBase item = FactoryManager.ItemBaseFactory.GetItem(itemId);
            var prefab = Resources.Load<GameObject>(item.GroundPlacementPrefab);

            var newObject = Instantiate(prefab);
            newObject.transform.position = position;
            newObject.transform.rotation = Quaternion.Euler(rotation);

            return newObject;
        }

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

        public void RemoveGroundPlacementObjectIncoming(JM_RemoveInteractiveItem message)
        {
            foreach (var id in message.ItemIds)
            {
                WorldObjectsPool.RemoveGroundPlacedItem(id);
            }
        }

        public void RemoveGroundPlacementObject(IBaseInteractive item)
        {
            if (_gameManager.MainMultiplayerController.IsOnline())
            {
                var message1 = FactoryManager.JsonMessageFactory.BuildMessage("JM_RemoveInteractiveItem", new List<IBaseInteractive>() { item });
                var sJson = fastJSON.JSON.Instance.ToJSON(message1);
                _gameManager.MainMultiplayerController.SendReliableJsonMessage(sJson);
            }
            WorldObjectsPool.RemoveGroundPlacedItem(item.GlobalId);
        }

        public void RemoveResourceSpawner(CraftResourceSpawner item)
        {
            if (_gameManager.MainMultiplayerController.IsOnline())
            {
                var message1 = FactoryManager.JsonMessageFactory.BuildMessage("JM_RemoveResourceSpawner", new List<CraftResourceSpawner>() { item });
                var sJson = fastJSON.JSON.Instance.ToJSON(message1);
                _gameManager.MainMultiplayerController.SendReliableJsonMessage(sJson);
            }
            WorldObjectsPool.RemoveResourceSpawner(item.GlobalId);
        }

        public void CreateResourceSpawnersIncoming(JM_CreateResourceSpawner message)
        {
            int maxId = 0;

            foreach (var groundItem in message.Items)
            {
                if (!_prefabsDictionary.ContainsKey(groundItem.PrefabName))
                {
                    if (!GameResourcesPaths.Paths.ContainsKey(groundItem.PrefabName))
                    {
                        continue;
                    }
                    _prefabsDictionary[groundItem.PrefabName] = Resources.Load<GameObject>(GameResourcesPaths.Paths[groundItem.PrefabName]);
                }
                var newObject = Instantiate(_prefabsDictionary[groundItem.PrefabName],
                    new Vector3(groundItem.PosX, groundItem.PosY, groundItem.PosZ),
                    Quaternion.Euler(new Vector3(groundItem.RotX, groundItem.RotY, groundItem.RotZ))) as GameObject;

                var resourceSpawner = newObject.GetComponent<CraftResourceSpawner>();
                resourceSpawner.Amount = groundItem.Amount;
                resourceSpawner.MaxMinedAmount = groundItem.MaxMinedAmount;
                resourceSpawner.MinMinedAmount = groundItem.MinMinedAmount;
                resourceSpawner.PrefabName = groundItem.PrefabName;
                resourceSpawner.StepMining = groundItem.StepMining;
                resourceSpawner.GlobalId = groundItem.GlobalItemId;
                resourceSpawner.SelfDestroyWhenEmpty = groundItem.SelfDestroyWhenEmpty;
                resourceSpawner.ResourceType = (CraftResourceType)groundItem.ResourceType;

                WorldObjectsPool.AddResourceSpawner(resourceSpawner, resourceSpawner.GlobalId);
                resourceSpawner.InitGM(_gameManager);
                if (groundItem.GlobalItemId > maxId)
                {
                    maxId = groundItem.GlobalItemId;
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

        public void CreateAnimalsIncoming(JM_CreateAnimals message)
        {
            int maxId = 0;

            foreach (var groundItem in message.Animals)
            {
                _gameManager.AnimalsHabitatsAggregator.AddAnimal(groundItem.PrefabName, groundItem.GlobalAnimalId, groundItem.HabitatId);
                ConsoleLogger.Instance.ShowLogText("CreateAnimal");

                if (groundItem.GlobalAnimalId > maxId)
                {
                    maxId = groundItem.GlobalAnimalId;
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
