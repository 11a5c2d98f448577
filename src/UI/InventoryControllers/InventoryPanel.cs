/*
 * Base panel that builds a grid of SlotsCount slot controllers, binds them to an inventory through
 * SetInventory and redraws them when that inventory sets its NeedsRefresh flag. Init must come
 * before SetInventory, since SetInventory walks the Slots list that InitSlots creates. Subclasses
 * override InitSlots or OnUpdate to change how slots are built or refreshed.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.UI.InventoryControllers
{
	public class InventoryPanel : UIView
	{
		public MoveToInventoryPanel MoveToInvPanel;
		public GameObject MoveToInvPanelPrefab;
		public GameObject DraggableItemPrefab;
		public GameObject SlotItemPrefab;
		public int SlotsCount;

		public List<InventorySlotController> Slots;
		public UIGrid SlotsGrid;

		public TweenPosition OpenCraftTweenPosition;

		private InventoryBase _inventory;

		public override void Init(GameManager gameManager)
		{
			base.Init(gameManager);
			Hideable = true;
			CenterSideSingle = true;

			InitSlots();
			InitMoveToInventoryPanel();
		}

		protected virtual void InitSlots()
		{
			Slots = new List<InventorySlotController>();
			for (int i = 0; i < SlotsCount; i++)
			{
				GameObject slotObject = NGUITools.AddChild(SlotsGrid.gameObject, SlotItemPrefab);
				slotObject.name = "Slot_" + i.ToString();
				InventorySlotController panelSlot = slotObject.GetComponent<InventorySlotController>();
				Slots.Add(panelSlot);
			}
			SlotsGrid.Reposition();
		}

		protected void InitMoveToInventoryPanel()
		{
			// The split dialog is created under the panel's parent, not under the panel, so
			// OnDestroy has to destroy it separately.
			GameObject moveToInvObj = NGUITools.AddChild(transform.parent.gameObject, MoveToInvPanelPrefab);
			MoveToInvPanel = moveToInvObj.GetComponent<MoveToInventoryPanel>();
			MoveToInvPanel.Hide();
		}

		public void SetInventory(InventoryBase inventory)
		{
			_inventory = inventory;
			for (int i = 0; i < Slots.Count; i++)
			{
				// Slot i shows inventory slot index i, so the inventory needs at least Slots.Count
				// entries for each slot's Item to be readable.
				Slots[i].Init(GameManager, inventory, this, i);
			}
		}

		public override bool Show()
		{
			base.Show();

			if (GameManager.Player.Interface.MainHud.CraftPanel.Root.activeSelf) {
				if (OpenCraftTweenPosition != null) {
					OpenCraftTweenPosition.PlayForward();
				}
			}

			return true;
		}

		public virtual void Refresh() {
			if (_inventory == null)
				return;
			
			for (int i = 0; i < Slots.Count; i++)
			{
				if (Slots[i].Item != null && Slots[i].Item.Amount == 0)
					Slots[i].Item = null;

				Slots[i].UpdateView();
			}
		}

		private void Update() {
			OnUpdate ();
		}

		protected virtual void OnUpdate() {
			if (_inventory != null) {
				if (_inventory.NeedsRefresh) {
					// The flag is cleared before Refresh, so a change made during Refresh sets it
					// again and is drawn on the next frame.
					_inventory.NeedsRefresh = false;
					Refresh ();
				}
			}
			if (GameManager.Player.IsDead) {
				// IsShowing is cleared before Destroy so the panel is destroyed only once.
				if (IsShowing) {
					IsShowing = false;
					Destroy (gameObject);
				}
			}
		}

		private void OnDestroy()
		{
			if (MoveToInvPanel != null) {
				Destroy (MoveToInvPanel.gameObject);
			}
		}
	}
}
