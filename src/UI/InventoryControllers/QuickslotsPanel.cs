/*
 * Owns the row of quick-slot widgets and tracks which one is active. SetInventory must follow
 * Init: it binds widget i to inventory quick slot i, names it, draws it and subscribes to its
 * clicks. A click makes that slot active, removes any construction template unless the new item is
 * a construction item, and redraws every slot so that only the active one is tinted.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
    public class QuickslotsPanel : UIView
    {
        public List<QuickSlotController> QuickSlots;

        private Inventory _inventory;

        /// <summary>
        /// Set by clicks here and cleared by a slot that loses its holder; each slot compares
        /// itself with this value when it redraws.
        /// </summary>
        public QuickSlotController ActiveSlot { get; set; }

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);

            CenterSideSingle = false;
            LeftSideSingle = false;
            Hideable = false;
        }

        public void SetInventory(Inventory inventory)
        {
            _inventory = inventory;

            // Loops over the inventory's count, so QuickSlots must hold at least that many
            // widgets. Calling SetInventory again adds the click handler a second time.
            for (int i = 0; i < _inventory.QuickSlots.Count; i++)
            {
                QuickSlots[i].Init(GameManager, _inventory, this, i);
                QuickSlots[i].SlotName = "Quick Slot " + i;
                QuickSlots[i].UpdateView();
                QuickSlots[i].OnClickAction += OnSlotClicked;
            }
        }

        private void OnSlotClicked(QuickSlotController quickSlotController)
        {
            ActiveSlot = quickSlotController;
            
            if (GameManager.Player.ConstructionTemplate != null)
            {
                if (ActiveSlot == null || ActiveSlot.Item == null || !(ActiveSlot.Item.Item is ConstructionItem))
                {
                    Destroy(GameManager.Player.ConstructionTemplate);
                    GameManager.Player.Interface.MainHud.EnableConstructionHelpButtons(false);
                }
            }

            foreach (QuickSlotController slot in QuickSlots)
            {
                slot.UpdateView();
            }
        }

        /// <summary>
        /// Redraws every widget without changing which slot is active.
        /// </summary>
        public void Refresh()
        {
            for (int i = 0; i < QuickSlots.Count; i++)
            {
                QuickSlots[i].UpdateView();
            }
        }
    }
}
