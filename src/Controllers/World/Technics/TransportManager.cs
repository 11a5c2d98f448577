/*
 * Creates the scene's cars and turns them into save data. Init must run first: it creates the car
 * list and the map from car name to prefab path. RefreshCarsData uses the saved car list for the
 * current scene when it has entries: it destroys every car already in the scene and spawns cars
 * from the save. Otherwise, it adopts the cars already present. Either way, the cars go into
 * _cars, which GetItemsToSerialize reads to build one CarSaveModel per live car, including its
 * trunk contents.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.Mechanics;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Common;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics
{
    public class TransportManager : MonoBehaviour
    {
        private GameManager _gameManager;
        private List<OihCarController> _cars;
        private Dictionary<string, string> _pathToCarPrefab;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _cars = new List<OihCarController>();
            FillCarPrefabPaths();
        }

        public void RefreshCarsData()
        {
            if (_gameManager.SaveLoadManager.CurrentProgress != null )
            {
                if (_gameManager.SaveLoadManager.CurrentProgress.ScenesData
                    .ContainsKey(_gameManager.SaveLoadManager.CurrentProgress.CurrentScene))
                {
                    var sceneModel = _gameManager.SaveLoadManager.CurrentProgress.ScenesData[_gameManager.SaveLoadManager.CurrentProgress.CurrentScene];
                    // An empty saved car list is treated like no save, so the cars placed in the
                    // scene are kept rather than removed.
                    if (sceneModel.Cars.Count > 0)
                    {
                        var carList = UnityEngine.Object.FindObjectsOfType<OihCarController>();
                        foreach (var carController in carList)
                        {
                            // Destroy is deferred to the end of the frame. The cars spawned below
                            // are created after FindObjectsOfType ran, so they are not affected.
                            UnityEngine.Object.Destroy(carController.gameObject);
                        }

                        foreach (var carSaveModel in sceneModel.Cars)
                        {
                            OihCarController carController = PlaceCar(carSaveModel.CarName);
                            // Init runs before the name and saved data are applied to the new car.
                            carController.Init(_gameManager);
                            carController.CarName = carSaveModel.CarName;
                            carController.SetCarData(carSaveModel);
                            // _cars is never cleared, so each call adds to the existing list.
                            _cars.Add(carController);
                        }
                    }
                    else
                    {
                        FindCarsManually();
                    }
                }
                else
                {
                    FindCarsManually();
                }
                
            }
            else
            {
                FindCarsManually();
            }
        }

        private void FindCarsManually()
        {
            var carList = UnityEngine.Object.FindObjectsOfType<OihCarController>();
            foreach (var carController in carList)
            {
                // Adopted cars keep whatever CarName they already have, and that name is what gets
                // saved later.
                carController.Init(_gameManager);
                _cars.Add(carController);
            }
        }

        public OihCarController PlaceCar(string carPrefabName)
        {
            // The name must be a key of _pathToCarPrefab, or the dictionary indexer throws
            // KeyNotFoundException. Only "Pickup" is mapped.
            var prefab = _gameManager.ResourcesManager.LoadPrefab(_pathToCarPrefab[carPrefabName]);
            var go = UnityEngine.Object.Instantiate(prefab);
            // Returns null if the prefab has no OihCarController.
            return go.GetComponent<OihCarController>();
        }

        public List<CarSaveModel> GetItemsToSerialize()
        {
            var carModels = new List<CarSaveModel>();
            foreach (var carController in _cars)
            {
                // Unity's overloaded equality treats destroyed objects as null, so cars destroyed
                // since being listed are skipped.
                if (carController == null)
                {
                    continue;
                }
                var tr = carController.transform;
                var carSaveModel = new CarSaveModel();
                carSaveModel.CarName = carController.CarName;
                // Position is saved in world space, but rotation is saved as local Euler angles.
                carSaveModel.PosX = tr.position.x;
                carSaveModel.PosY = tr.position.y;
                carSaveModel.PosZ = tr.position.z;
                carSaveModel.RotX = tr.localEulerAngles.x;
                carSaveModel.RotY = tr.localEulerAngles.y;
                carSaveModel.RotZ = tr.localEulerAngles.z;
                carSaveModel.BeltCondition = carController.CarPartsConditions[CarPartType.Belts];
                carSaveModel.BodyCondition = carController.CarPartsConditions[CarPartType.Body];
                carSaveModel.OilCondition = carController.CarPartsConditions[CarPartType.Oil];
                carSaveModel.SparkPlugsCondition = carController.CarPartsConditions[CarPartType.SparkPlugs];
                carSaveModel.WheelFLCondition = carController.CarPartsConditions[CarPartType.FrontLeftWheel];
                carSaveModel.WheelFRCondition = carController.CarPartsConditions[CarPartType.FrontRightWheel];
                carSaveModel.WheelRLCondition = carController.CarPartsConditions[CarPartType.RearLeftWheel];
                carSaveModel.WheelRRCondition = carController.CarPartsConditions[CarPartType.RearRightWheel];
                carSaveModel.GasLevel = carController.GasLevel;
                var invListModel = new InventoryBaseListSaveModel();
                invListModel.InventoryList = new List<InventoryBaseSaveModel>();
                var invList = carController.TrunkInventory.GetInventoryList();
                foreach (InventoryBase inventoryBase in invList)
                {
                    var invModel = new InventoryBaseSaveModel();
                    invModel.Items = new List<ItemHolderSaveModel>();
                    invModel.SlotAmount = inventoryBase.MaxSlotsAmount;
                    foreach (ItemHolder itemHolder in inventoryBase.Slots)
                    {
                        // Empty slots are skipped, so the saved item list is compacted. Only the
                        // slot count, not each item's slot position, is kept.
                        if (itemHolder != null)
                        {
                            var itemHolderModel = new ItemHolderSaveModel();
                            itemHolderModel.ItemName = itemHolder.Item.Name;
                            itemHolderModel.Amount = itemHolder.Amount;
                            itemHolderModel.AmmoAmount = itemHolder.AmmoAmount;
                            // Fluid amount and condition are 0 for items that are not fluid cans
                            // or mechanical items.
                            itemHolderModel.FluidAmount = itemHolder.Item is FluidCanItem ? (itemHolder.Item as FluidCanItem).FluidAmount : 0;
                            itemHolderModel.Condition = itemHolder.Item is MechItem ? (itemHolder.Item as MechItem).Condition : 0;
                            invModel.Items.Add(itemHolderModel);
                        }
                    }
                    invListModel.InventoryList.Add(invModel);
                }
                carSaveModel.InventoryList = invListModel;
                carModels.Add(carSaveModel);
            }
            return carModels;
        }
        private void FillCarPrefabPaths()
        {
            _pathToCarPrefab = new Dictionary<string, string>();
            _pathToCarPrefab["Pickup"] = "Prefabs/Transport/PickupOIH";
        }
    }
}
