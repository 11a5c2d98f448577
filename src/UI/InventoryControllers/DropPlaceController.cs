/*
 * Drop target that turns a dragged item into a world object. OnDrop forwards to DropObject, which
 * checks the dropped object for an inventory slot, then a quick slot, then an equipment slot. The
 * first one holding an item is emptied, and that item is spawned at the player's
 * DropObjectSpawnPlace.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
  public class DropPlaceController : MonoBehaviour
  {
    private GameManager _gameManager;

    public void Init(GameManager gameManager)
    {
      _gameManager = gameManager;
    }

    void OnDrop(GameObject go)
    {
      DropObject(go);
    }

    void DropObject(GameObject go)
    {
      // An inventory slot's item is removed through its inventory and then spawned. A holder with
      // none of the three slot types, or an empty slot, does nothing.
      InventorySlotController slotController = go.GetComponent<InventorySlotController>();
      if (slotController != null && slotController.Item != null)
      {
        ItemHolder tempItem = slotController.Item;
        slotController.Inventory.Remove(tempItem);
        CreateWorldObject(tempItem);
        return;
      }

      QuickSlotController quickSlotController = go.GetComponent<QuickSlotController>();
      if (quickSlotController != null && quickSlotController.Item != null)
      {
        // The item is spawned before the slot is cleared, so the reference is still held when it
        // is passed on.
        CreateWorldObject(quickSlotController.Item);
        quickSlotController.Item = null;
        quickSlotController.UpdateView();
        return;
      }

      EquipmentSlotController equipmentSlotController = go.GetComponent<EquipmentSlotController>();
      if (equipmentSlotController != null && equipmentSlotController.Item != null)
      {
        CreateWorldObject(equipmentSlotController.Item);
        equipmentSlotController.Item = null;
        equipmentSlotController.UpdateView();
      }
    }

    public void CreateWorldObject(ItemHolder item)
    {
      // Spawns at the current position of the player's drop spawn point, with Vector3.zero and -1
      // passed as the remaining arguments.
      _gameManager.WorldObjectsCreator.CreateWorldItem(item, _gameManager.Player.DropObjectSpawnPlace.transform.position, Vector3.zero, -1);
    }
  }
}
