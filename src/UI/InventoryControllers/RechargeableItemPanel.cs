/*
 * Inventory panel whose grid shows the slots of an assigned MainInventory instead of slots of its
 * own. Init builds SlotsCount widgets bound to MainInventory indexes 0 to SlotsCount-1, draws
 * them, and redraws them whenever MainInventory reports a change. Showing the panel hides the main
 * HUD's right-side buttons, and hiding it brings them back.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
    public class RechargeableItemPanel : InventoryPanel
    {
        public InventoryBase MainInventory;
        public GameObject ChargeButton;
        public GameObject StartStopButton;
        public Color StartColor;
        public Color StopColor;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            Hideable = true;
            CenterSideSingle = false;
            RightSideSingle = true;
            InitMainSlots();
            Refresh();
            // Keeps the grid in step with changes made elsewhere to MainInventory.
            MainInventory.OnChange += Refresh;
        }

        /// <summary>
        /// Left empty; InitMainSlots builds this panel's slots from MainInventory instead.
        /// </summary>
        protected override  void InitSlots()
        {
            // override if need
        }

        private void InitMainSlots()
        {
            Slots = new List<InventorySlotController>();

            for (int i = 0; i < SlotsCount; i++)
            {
                GameObject slotObj = NGUITools.AddChild(SlotsGrid.gameObject, SlotItemPrefab);
                slotObj.name = "Slot_" + i;
                InventorySlotController slotController = slotObj.GetComponent<InventorySlotController>();
                slotController.Init(GameManager, MainInventory, this, i);
                Slots.Add(slotController);
            }

            // Lays out the newly added children in grid order.
            SlotsGrid.Reposition();
        }

        public override void Refresh()
        {
            for (int i = 0; i < Slots.Count; i++)
            {
                // A holder whose stack reached 0 is cleared through its slot before the redraw.
                if (Slots[i].Item != null && Slots[i].Item.Amount == 0)
                {
                    Slots[i].Item = null;
                }

                Slots[i].UpdateView();
            }
        }

        protected override void OnUpdate()
        {
            // override if need
        }

        public override bool Show()
        {
            base.Show();
            GameManager.Player.Interface.MainHud.SetActiveRightButtons(false);
            // Reports success whatever the base Show did.
            return true;
        }

        public override void Hide()
        {
            base.Hide();
            GameManager.Player.Interface.MainHud.SetActiveRightButtons(true);
        }
    }
}
