using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Common;
using Assets.Scripts.Models.MultiplayerWorld;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Keeps every object placed on the ground from an item, with the name of that item, so the
    /// objects are saved with their state and rebuilt when the island loads.
    /// </summary>
    public class GroundPlacedItemsController : MonoBehaviour
    {
        private readonly Dictionary<GameObject, string> _placedItems = new Dictionary<GameObject, string>();

        /// <summary>
        /// Objects placed from a save whose saved state is not yet restored, with that state.
        /// </summary>
        private readonly Dictionary<GameObject, GroundItemSaveModel> _pendingRestores =
            new Dictionary<GameObject, GroundItemSaveModel>();

        /// <summary>
        /// Each placed object that still exists, with the Name of the item it was placed from.
        /// </summary>
        public Dictionary<GameObject, string> PlacedItems
        {
            get
            {
                RemoveDestroyed();
                return _placedItems;
            }
        }

        /// <summary>
        /// Records the object for saving and gives its interactive part a global id in the world
        /// pool: a new one, or the given one (the id that another player's copy sent).
        /// </summary>
        public void ItemPlaced(ItemBase item, GameObject go, int globalId = -1)
        {
            _placedItems[go] = item.Name;
            var interactive = go.GetComponent<IBaseInteractive>();
            if (interactive != null)
            {
                WorldObjectsPool.AddGroundPlacedItem(interactive, globalId);
            }
        }

        /// <summary>
        /// One model per placed object that still exists. Inventories are packed without their
        /// empty slots. An object placed from a save less than a frame ago is written with its
        /// saved state, since that state is not restored on it yet.
        /// </summary>
        public List<GroundItemSaveModel> GetItemsToSerialize()
        {
            var models = new List<GroundItemSaveModel>();
            foreach (var placedItem in PlacedItems)
            {
                var go = placedItem.Key;
                GroundItemSaveModel pending;
                if (_pendingRestores.TryGetValue(go, out pending))
                {
                    models.Add(pending);
                    continue;
                }

                var model = new GroundItemSaveModel();
                model.ItemName = placedItem.Value;

                var destructible = go.GetComponent<IDestructibleThing>();
                if (destructible != null)
                {
                    model.CurrentHp = destructible.GetHp();
                }

                var tr = go.transform;
                model.PosX = tr.position.x;
                model.PosY = tr.position.y;
                model.PosZ = tr.position.z;
                model.Pitch = tr.eulerAngles.x;
                model.Yaw = tr.eulerAngles.y;
                model.Roll = tr.eulerAngles.z;

                var inventoryThing = go.GetComponent<IInventoryThing>();
                if (inventoryThing != null)
                {
                    model.InventoryList = PackInventories(inventoryThing.GetInventoryList());
                }

                // A lamp's working state is its switch: it works again once it has power.
                var consumer = go.GetComponent<ElectricConsumerInteractive>();
                if (consumer != null)
                {
                    model.PowerLineId = consumer.CurrentLineId;
                    model.IsWorking = consumer.IsTurnedOn;
                }

                var generator = go.GetComponent<GasGeneratorInteractive>();
                if (generator != null)
                {
                    model.FuelAmount = generator.CurrentFuelAmount;
                    model.PowerLineId = generator.CurrentLineId;
                    model.IsWorking = generator.IsWorking;
                }

                models.Add(model);
            }
            return models;
        }

        /// <summary>
        /// Builds each saved object from its item's ground placement prefab at the saved place and
        /// registers it like a newly placed one. Its own Start resets hp, power line and
        /// inventories, so the saved values are put back one frame later, once Start has run.
        /// Unknown items and missing prefabs are skipped.
        /// </summary>
        public void PlaceSavedItems(List<GroundItemSaveModel> items, GameManager gameManager)
        {
            var placed = new List<GameObject>();
            foreach (var saved in items)
            {
                var item = FactoryManager.ItemBaseFactory.GetItem(saved.ItemName);
                if (item == null || string.IsNullOrEmpty(item.GroundPlacementPrefab))
                {
                    continue;
                }

                var go = gameManager.ResourcesManager.Instantiate(item.GroundPlacementPrefab);
                if (go == null)
                {
                    continue;
                }
                go.transform.position = new Vector3(saved.PosX, saved.PosY, saved.PosZ);
                go.transform.rotation = Quaternion.Euler(saved.Pitch, saved.Yaw, saved.Roll);

                ItemPlaced(item, go);
                _pendingRestores[go] = saved;
                placed.Add(go);
            }

            if (placed.Count > 0)
            {
                StartCoroutine(RestoreAfterStart(placed));
            }
        }

        private IEnumerator RestoreAfterStart(List<GameObject> placed)
        {
            yield return null;

            foreach (var go in placed)
            {
                GroundItemSaveModel saved;
                if (!_pendingRestores.TryGetValue(go, out saved))
                {
                    continue;
                }
                _pendingRestores.Remove(go);
                if (go != null)
                {
                    Restore(go, saved);
                }
            }
        }

        private static void Restore(GameObject go, GroundItemSaveModel saved)
        {
            if (go.GetComponent<IDestructibleThing>() != null)
            {
                RestoreHp(go, saved.CurrentHp);
            }

            var inventoryThing = go.GetComponent<IInventoryThing>();
            if (inventoryThing != null && saved.InventoryList != null && saved.InventoryList.InventoryList != null)
            {
                RestoreInventories(inventoryThing, saved.InventoryList.InventoryList);
            }

            var consumer = go.GetComponent<ElectricConsumerInteractive>();
            if (consumer != null)
            {
                consumer.CurrentLineId = saved.PowerLineId;
                if (consumer.OnLineChangeAction != null)
                {
                    consumer.OnLineChangeAction(consumer);
                }
                // Its switch is set directly: StartStopConsumer also redraws the button of its
                // hidden panel, which is not found while hidden.
                consumer.IsTurnedOn = saved.IsWorking;
            }

            // The line change goes through OnLineChangeAction so ElectricityManager moves the
            // generator's busy line; the generator is started last, once it has its fuel and line.
            var generator = go.GetComponent<GasGeneratorInteractive>();
            if (generator != null)
            {
                generator.CurrentFuelAmount = saved.FuelAmount;
                generator.CurrentLineId = saved.PowerLineId;
                if (generator.OnLineChangeAction != null)
                {
                    generator.OnLineChangeAction(generator);
                }
                if (saved.IsWorking && !generator.IsWorking)
                {
                    generator.StartStopGenerator();
                }
            }
        }

        /// <summary>
        /// Placed objects keep their hp in StrengthPoints, which the destructible interface cannot
        /// set.
        /// </summary>
        private static void RestoreHp(GameObject go, float hp)
        {
            var bed = go.GetComponent<BedInteractive>();
            if (bed != null)
            {
                bed.StrengthPoints = hp;
            }
            var campFire = go.GetComponent<CampFireInteractive>();
            if (campFire != null)
            {
                campFire.StrengthPoints = hp;
            }
            var furnace = go.GetComponent<FurnaceInteractive>();
            if (furnace != null)
            {
                furnace.StrengthPoints = hp;
            }
            var consumer = go.GetComponent<ElectricConsumerInteractive>();
            if (consumer != null)
            {
                consumer.StrengthPoints = hp;
            }
            var generator = go.GetComponent<GasGeneratorInteractive>();
            if (generator != null)
            {
                generator.StrengthPoints = hp;
            }
            var box = go.GetComponent<InventoryBox>();
            if (box != null)
            {
                box.StrengthPoints = hp;
            }
        }

        /// <summary>
        /// Refills the object's own inventories in place, so panels already bound to them show the
        /// restored stacks; saved stacks fill consecutive slots from 0.
        /// </summary>
        private static void RestoreInventories(IInventoryThing inventoryThing, List<InventoryBaseSaveModel> savedList)
        {
            var current = inventoryThing.GetInventoryList();
            var restored = new List<InventoryBase>();
            for (int i = 0; i < savedList.Count; i++)
            {
                var savedInventory = savedList[i];
                var inventory = current != null && i < current.Count && current[i] != null
                    ? current[i]
                    : new InventoryBase();

                for (int j = 0; j < inventory.Slots.Count; j++)
                {
                    inventory.Slots[j] = null;
                }
                inventory.MaxSlotsAmount = savedInventory.SlotAmount;
                inventory.Init();

                int slot = 0;
                if (savedInventory.Items != null)
                {
                    foreach (var savedHolder in savedInventory.Items)
                    {
                        if (slot >= inventory.Slots.Count)
                        {
                            break;
                        }
                        var holder = FactoryManager.ItemHolderFactory.GetItem(savedHolder.ItemName, savedHolder.Amount, savedHolder.CurrentDurability);
                        if (holder == null)
                        {
                            continue;
                        }
                        holder.AmmoAmount = savedHolder.AmmoAmount;
                        if (holder.Item is FluidCanItem)
                        {
                            (holder.Item as FluidCanItem).FluidAmount = savedHolder.FluidAmount;
                        }
                        if (holder.Item is MechItem)
                        {
                            (holder.Item as MechItem).Condition = savedHolder.Condition;
                        }
                        inventory.Slots[slot] = holder;
                        slot++;
                    }
                }
                restored.Add(inventory);
            }
            inventoryThing.SetInventoryList(restored);
        }

        private static InventoryBaseListSaveModel PackInventories(List<InventoryBase> inventories)
        {
            var listModel = new InventoryBaseListSaveModel();
            listModel.InventoryList = new List<InventoryBaseSaveModel>();
            if (inventories == null)
            {
                return listModel;
            }

            foreach (var inventory in inventories)
            {
                var inventoryModel = new InventoryBaseSaveModel();
                inventoryModel.SlotAmount = inventory.MaxSlotsAmount;
                foreach (var holder in inventory.Slots)
                {
                    if (holder == null || holder.Item == null || holder.Amount <= 0)
                    {
                        continue;
                    }
                    var holderModel = new ItemHolderSaveModel();
                    holderModel.ItemName = holder.Item.Name;
                    holderModel.Amount = holder.Amount;
                    holderModel.AmmoAmount = holder.AmmoAmount;
                    holderModel.CurrentDurability = holder.Item.CurrentDurability;
                    holderModel.FluidAmount = holder.Item is FluidCanItem ? (holder.Item as FluidCanItem).FluidAmount : 0;
                    holderModel.Condition = holder.Item is MechItem ? (holder.Item as MechItem).Condition : 0;
                    inventoryModel.Items.Add(holderModel);
                }
                listModel.InventoryList.Add(inventoryModel);
            }
            return listModel;
        }

        private void RemoveDestroyed()
        {
            var destroyed = new List<GameObject>();
            foreach (var go in _placedItems.Keys)
            {
                if (go == null)
                {
                    destroyed.Add(go);
                }
            }
            foreach (var go in destroyed)
            {
                _placedItems.Remove(go);
                _pendingRestores.Remove(go);
            }
        }
    }
}
