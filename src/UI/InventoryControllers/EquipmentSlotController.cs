/*
 * Shows one equipment slot (head, vest, pants or boots) of an Inventory and lets the player drag
 * items in and out of it. The slot keeps no item of its own: Item reads and writes the matching
 * field of the bound Inventory, chosen by SlotType. Init must run before anything touches Item,
 * because the drag handlers, the drop handler and UpdateView all go through it. A drop from an
 * inventory slot or a quick slot swaps the two holders only when CheckItemPurpose accepts the
 * item; both views then redraw and OnDropAction fires.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using System;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
	public class EquipmentSlotController : MonoBehaviour
	{
		public Inventory Inventory { get; private set; }

		public UILabel ItemNameLabel;
		public UISprite ItemIcon;
		public UILabel DescriptionLabel;

		public EquipmentSlotType SlotType;
		public string SlotName;

		public Action<EquipmentSlotController> OnDropAction;
		public Action<EquipmentSlotController> OnUpdateViewAction;

		private GameManager _gameManager;
		private GameObject _dragObject;

		private EquipmentPanel _panel;

		private int _startIconHeight;

		/// <summary>
		/// A SlotType outside the four handled values reads as null and ignores writes.
		/// </summary>
		public ItemHolder Item { 
			get 
			{
				if (this.SlotType == EquipmentSlotType.Head)
					return this.Inventory.HatSlot;
				if (SlotType == EquipmentSlotType.Vest)
					return this.Inventory.VestSlot;
				if (SlotType == EquipmentSlotType.Pants)
					return this.Inventory.PantsSlot;
				if (SlotType == EquipmentSlotType.Boots)
					return this.Inventory.BootsSlot;

				return null;
			}
			set 
			{
				if (this.SlotType == EquipmentSlotType.Head)
					this.Inventory.HatSlot = value;

				if (this.SlotType == EquipmentSlotType.Vest)
					this.Inventory.VestSlot = value;

				if (this.SlotType == EquipmentSlotType.Pants)
					this.Inventory.PantsSlot = value;

				if (this.SlotType == EquipmentSlotType.Boots)
					this.Inventory.BootsSlot = value;
			}
		}

		public void Init(GameManager gameManager, Inventory inventory, EquipmentPanel panel)
		{
			_gameManager = gameManager;
			Inventory = inventory;
			_panel = panel;
			// The icon height is recorded once so UpdateView can scale each new sprite back to
			// this height.
			_startIconHeight = ItemIcon.height;
		}

		public void UpdateView() 
		{
			if (Item != null) {
				// A holder whose amount has dropped to zero is cleared from the inventory field
				// here; the recursive call then draws the empty state, since Item now reads null.
				if (Item.Amount == 0)
				{
					Item = null;
					UpdateView();
					return;
				}
				ItemIcon.enabled = true;
				ItemIcon.spriteName= Item.Item.IconSprite;
				ItemNameLabel.text = Localization.Get(Item.Item.LocalizedName);
				DescriptionLabel.text = string.Empty;
				if (Item.Item.ItemEffect != null)
				{
					// The effect type is followed by its points, so 5 points makes the text end in
					// " +5".
					DescriptionLabel.text = "Effect: " + Item.Item.ItemEffect.EffectType + " +" + Item.Item.ItemEffect.EffectPoints;
				}
				GameHelper.SetSpriteSizeByHeight(ItemIcon, _startIconHeight);
			} else {
				ItemIcon.enabled = false;
				ItemNameLabel.text = string.Empty;
				DescriptionLabel.text = string.Empty;
			}
		}

		private void InstantiateDragObject()
		{
			// The drag preview is built from the inventory panel's prefab and parented to this
			// slot, so it starts at the slot's position and at unit scale.
			_dragObject = Instantiate(_gameManager.Player.Interface.InventoryPanel.DraggableItemPrefab);
			_dragObject.transform.parent = transform;
			_dragObject.transform.localPosition = Vector3.zero;
			_dragObject.transform.localScale = Vector3.one;
			InventoryDraggableItem draggableItem = _dragObject.GetComponent<InventoryDraggableItem>();
			draggableItem.Init(Item);
		}

		/// <summary>
		/// NGUI sends OnDragStart, OnDrag, OnDragEnd and OnDrop as messages; each drag handler
		/// returns early for an empty slot, so no preview is created, moved or destroyed.
		/// </summary>
		private void OnDragStart()
		{
			if (Item == null)
				return;
			InstantiateDragObject();
		}

		private void OnDrag(Vector2 delta)
		{
			if (Item == null)
				return;

			Vector3 tempPosition = _dragObject.transform.localPosition;
			// The screen-pixel delta is scaled into UI units: a delta of 10 with an adjustment of
			// 2 moves the preview 20 local units.
			float pixelSizeAdjustment = _gameManager.DisplayManager.UIRoot.pixelSizeAdjustment;
			tempPosition.x += delta.x * pixelSizeAdjustment;
			tempPosition.y += delta.y * pixelSizeAdjustment;
			_dragObject.transform.localPosition = tempPosition;
		}

		private void OnDragEnd()
		{
			if (Item == null)
				return;

			Destroy(_dragObject);
		}

		private void OnDrop(GameObject go)
		{
			InventorySlotController draggableObject = go.GetComponent<InventorySlotController>();
			// The source is an inventory slot holding an item; on a swap, this slot's previous
			// holder, possibly null, goes back to that slot.
			if (draggableObject != null && draggableObject.Item != null) {
				if (CheckItemPurpose(draggableObject.Item.Item)) {
					ItemHolder tempItem = Item;
					Item = draggableObject.Item;
					draggableObject.Item = tempItem;
					draggableObject.UpdateView();
					UpdateView();
				}

				// OnDropAction fires even when CheckItemPurpose rejected the item and nothing
				// moved.
				if (OnDropAction != null)
					OnDropAction(this);

				return;
			}

			QuickSlotController quickSlotDraggableObject = go.GetComponent<QuickSlotController>();
			if (quickSlotDraggableObject != null && quickSlotDraggableObject.Item != null) {
				if (CheckItemPurpose(quickSlotDraggableObject.Item.Item)) {
					ItemHolder tempItem = Item;
					Item = quickSlotDraggableObject.Item;
					quickSlotDraggableObject.Item = tempItem;
					UpdateView();
					quickSlotDraggableObject.UpdateView();
				}

				if (OnDropAction != null)
					OnDropAction(this);

				return;
			}
		}

		/// <summary>
		/// Returns true only for clothing items whose clothing category matches this slot's type,
		/// such as a vest in the vest slot; every other category returns false.
		/// </summary>
		private bool CheckItemPurpose(ItemBase item)
		{
			if (item.Category == ItemCategory.Сlothing) {
				if (this.SlotType == EquipmentSlotType.Head && item.ClothingCategory == ClothingCategory.Hat)
				{
					return true;
				}
				if (SlotType == EquipmentSlotType.Vest && item.ClothingCategory == ClothingCategory.Vest)
				{
					return true;
				}
				if (SlotType == EquipmentSlotType.Pants && item.ClothingCategory == ClothingCategory.Pants)
				{
					return true;
				}
				if (SlotType == EquipmentSlotType.Boots && item.ClothingCategory == ClothingCategory.Boots)
				{
					return true;
				}
			}

			return false;
		}
	}
}
