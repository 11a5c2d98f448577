/*
 * Panel with two slot grids: input slots bound to InputInventory and output slots bound to
 * OutputInventory, both of which must be set on the component before Init runs. It redraws on the
 * two inventories' OnChange events instead of the base class's NeedsRefresh polling, and it hides
 * the main HUD's right-hand buttons while shown.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.UI.InventoryControllers
{
	public class ItemConvertPanel : InventoryPanel
	{
		
		public InventoryBase InputInventory;
		public InventoryBase OutputInventory;

		public List<InventorySlotController> OutputSlots;
		public UIGrid OutputSlotsGrid;
		public int OutputSlotsCount;

		public GameObject StartConvertButton;
		public GameObject StopConvertButton;

		public override void Init(GameManager gameManager)
		{
			base.Init(gameManager);
			Hideable = true;
			CenterSideSingle = false;
			RightSideSingle = true;

			InitInputSlots();
			InitOutputSlots();
			Refresh ();
			InputInventory.OnChange += Refresh;
			OutputInventory.OnChange += Refresh;
		}

		/// <summary>
		/// Left empty because base.Init calls InitSlots; InitInputSlots builds the slots instead
		/// and binds them when they are created, not through SetInventory.
		/// </summary>
		protected override void InitSlots()
		{}

		private void InitInputSlots()
		{
			Slots = new List<InventorySlotController>();
			{
				for (int i = 0; i < SlotsCount; i++)
				{
					GameObject slotObject = NGUITools.AddChild(SlotsGrid.gameObject, SlotItemPrefab);
					slotObject.name = "Slot_" + i.ToString();
					InventorySlotController panelSlot = slotObject.GetComponent<InventorySlotController>();
					panelSlot.Init(GameManager, InputInventory, this, i);
					Slots.Add(panelSlot);
				}

				SlotsGrid.Reposition();
			}
		}

		private void InitOutputSlots()
		{
			OutputSlots = new List<InventorySlotController>();
			{
				for (int i = 0; i < OutputSlotsCount; i++)
				{
					GameObject slotObject = NGUITools.AddChild(OutputSlotsGrid.gameObject, SlotItemPrefab);
					slotObject.name = "OutputSlot_" + i.ToString();
					InventorySlotController panelSlot = slotObject.GetComponent<InventorySlotController>();
					panelSlot.Init(GameManager, OutputInventory, this, i);
					OutputSlots.Add(panelSlot);
				}

				OutputSlotsGrid.Reposition();
			}
		}

		/// <summary>
		/// Unlike the base Refresh there is no null-inventory guard, so both slot lists must
		/// already exist, which Init ensures before its first call.
		/// </summary>
		public override void Refresh() {
			for (int i = 0; i < Slots.Count; i++)
			{
				if (Slots[i].Item != null && Slots[i].Item.Amount == 0)
					Slots[i].Item = null;

				Slots[i].UpdateView();
			}
			
			for (int i = 0; i < OutputSlots.Count; i++)
			{
				if (OutputSlots[i].Item != null && OutputSlots[i].Item.Amount == 0)
					OutputSlots[i].Item = null;

				OutputSlots[i].UpdateView();
			}
		}

		private void Start()
		{
		}

		/// <summary>
		/// Left empty, so neither the NeedsRefresh poll nor the base class's self-destroy on player
		/// death runs for this panel.
		/// </summary>
		protected override void OnUpdate()
		{
		}

		public override bool Show()
		{
			base.Show();
			GameManager.Player.Interface.MainHud.SetActiveRightButtons(false);

			return true;
		}

		public override void Hide()
		{
			base.Hide();
			GameManager.Player.Interface.MainHud.SetActiveRightButtons(true);
		}
	}
}
