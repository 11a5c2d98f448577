/*
 * Shows one slot of an InventoryBase and handles drag-and-drop between inventory slots, quick
 * slots and equipment slots. Like the equipment slot it holds no item: Item indexes
 * Inventory.Slots with InventorySlotId, so Init must bind it first. UpdateView redraws the icon,
 * category badge, name, amount and a fill bar. OnDrop chooses between stacking, swapping, moving,
 * or opening the panel's MoveToInvPanel to split a stack, and the source and target redraw
 * afterwards.
 */
using Assets.Scripts.Models.Items.Common;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
	public class InventorySlotController : MonoBehaviour
	{
		public UILabel ItemNameLabel;
		public UILabel ItemAmountLabel;
		public UISprite ItemIcon;
		public UISprite CategoryIcon;
		public GameObject DurabilityObject;
		public UISprite DurabilityProgress;

		private GameManager _gameManager;
		private InventoryPanel _panel;
		private GameObject _dragObject;

		private int _startImageHeight;

		public ItemHolder Item
		{
			get
			{
				return Inventory.Slots[InventorySlotId];
			}
			set
			{
				Inventory.Slots[InventorySlotId] = value;
			}
		}

		public int InventorySlotId { get; private set; }
		public InventoryBase Inventory { get; private set; }

		public void Init(GameManager gameManager, InventoryBase inventory, InventoryPanel panel, int inventorySlotId)
		{
			_gameManager = gameManager;
			InventorySlotId = inventorySlotId;
			Inventory = inventory;
			_panel = panel;
			_startImageHeight = ItemIcon.height;
			// The durability bar starts hidden; UpdateView turns it on only for items that have a
			// value to show.
			if (DurabilityObject != null) {
				DurabilityObject.SetActive (false);
			}
		}

		public void UpdateView()
		{
			if (Item != null)
			{
				ItemIcon.enabled = true;
				ItemIcon.spriteName = Item.Item.IconSprite;

				if (!string.IsNullOrEmpty(Item.Item.CategorySprite)) {
					CategoryIcon.gameObject.SetActive (true);
					CategoryIcon.spriteName = Item.Item.CategorySprite;
					GameHelper.SetSpriteSizeByHeight(CategoryIcon, 60);
				} else {
					CategoryIcon.gameObject.SetActive (false);
				}

				ItemNameLabel.text = Localization.Get(Item.Item.LocalizedName);
				ItemAmountLabel.text = Item.Amount.ToString();
				GameHelper.SetSpriteSizeByHeight(ItemIcon, _startImageHeight);

				// Weapons and tools fill the bar with current over maximum durability, so 30 of
				// 120 fills a quarter; a -1 in either value falls through to the later checks.
				// Fluid cans show their fluid level, mech items show Condition out of 100 (75
				// gives 0.75), and anything else hides the bar.
				if (DurabilityObject != null && (Item.Item.Category == ItemCategory.Weapon || Item.Item.Category == ItemCategory.Tool) && Item.Item.Durability != -1 && Item.Item.CurrentDurability != -1) {
					DurabilityObject.SetActive (true);
					DurabilityProgress.fillAmount = ((float)Item.Item.CurrentDurability / (float)Item.Item.Durability);
				} else if (DurabilityObject != null && Item.Item as FluidCanItem != null) {
					FluidCanItem fluidCan = (FluidCanItem)Item.Item;
					DurabilityObject.SetActive (true);
					DurabilityProgress.fillAmount = fluidCan.FluidAmount / fluidCan.MaxFluidAmount;
				} else if (DurabilityObject != null && Item.Item as MechItem != null) {
					MechItem mech = (MechItem)Item.Item;
					DurabilityObject.SetActive (true);
					DurabilityProgress.fillAmount = mech.Condition / 100f;
				} else if (DurabilityObject != null) {
					DurabilityObject.SetActive (false);
				}
			}
			else
			{
				ItemIcon.enabled = false;
				ItemNameLabel.text = string.Empty;
				ItemAmountLabel.text = string.Empty;
				if (CategoryIcon.gameObject != null) 
					CategoryIcon.gameObject.SetActive (false);
				if (DurabilityObject != null) {
					DurabilityObject.SetActive (false);
				}
			}
		}

		private void InstantiateDragObject()
		{
			// Unlike the equipment slot, this slot takes the drag preview prefab from the owning
			// panel passed to Init.
			_dragObject = Instantiate(_panel.DraggableItemPrefab);
			_dragObject.transform.parent = transform;
			_dragObject.transform.localPosition = Vector3.zero;
			_dragObject.transform.localScale = Vector3.one;

			InventoryDraggableItem draggableItem = _dragObject.GetComponent<InventoryDraggableItem>();
			draggableItem.Init(Item);
		}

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
			if (draggableObject != null && draggableObject.Item != null) {
				// Within one inventory, equal names with both holders stackable merge into this
				// slot and the source holder is removed from the inventory; otherwise the two
				// holders swap, which also moves an item into an empty slot.
				if (draggableObject.Inventory == Inventory) {
					if (draggableObject.Item != null && Item != null) {
						if (draggableObject.Item.Item.Name == Item.Item.Name && draggableObject.Item.Item.IsStackable && Item.Item.IsStackable) {
							Item.ChangeAmount (draggableObject.Item.Amount);
							Inventory.Remove (draggableObject.Item);
							draggableObject.Item = null;
							UpdateView ();
							draggableObject.UpdateView ();
							return;
						}
					}
					ItemHolder tempItem = draggableObject.Item;
					draggableObject.Item = Item;
					Item = tempItem;
					draggableObject.UpdateView ();
					UpdateView ();
					return;
				}
				else {
					if (draggableObject.Item != null) {
						// Across inventories a single item merges or swaps directly; any other
						// amount opens the split dialog, which moves the chosen count when
						// confirmed.
						if (draggableObject.Item.Amount == 1) {
							if (draggableObject.Item != null && Item != null) {
								if (draggableObject.Item.Item.Name == Item.Item.Name && draggableObject.Item.Item.IsStackable && Item.Item.IsStackable) {
									Item.ChangeAmount (draggableObject.Item.Amount);
									draggableObject.Inventory.Remove (draggableObject.Item);
									draggableObject.Item = null;
									UpdateView ();
									draggableObject.UpdateView ();
									return;
								}
							}
							ItemHolder tempItem = Item;
							Item = draggableObject.Item;
							draggableObject.Item = tempItem;
							draggableObject.UpdateView ();
							UpdateView ();
						} else {
							_panel.MoveToInvPanel.Show (draggableObject, this);
						}
					}
				}
			}

			QuickSlotController quickSlotDraggableObject = go.GetComponent<QuickSlotController>();
			if (quickSlotDraggableObject != null && quickSlotDraggableObject.Item != null) {
				// From a quick slot only the dragged item needs to be stackable to merge; a
				// different item swaps, and an empty target takes the item and clears the quick
				// slot.
				if (Item != null) {
					if (quickSlotDraggableObject.Item.Item.Name == Item.Item.Name && quickSlotDraggableObject.Item.Item.IsStackable) {
						Item.ChangeAmount (quickSlotDraggableObject.Item.Amount);
						quickSlotDraggableObject.Item = null;
						UpdateView ();
						quickSlotDraggableObject.UpdateView ();
						return;
					} else {
						ItemHolder tempItem = quickSlotDraggableObject.Item;
						quickSlotDraggableObject.Item = Item;
						Item = tempItem;
						quickSlotDraggableObject.UpdateView ();
						UpdateView ();
						return;
					}
				} else {
					Item = quickSlotDraggableObject.Item;
					quickSlotDraggableObject.Item = null;
					UpdateView ();
					quickSlotDraggableObject.UpdateView ();
				}
			}

			EquipmentSlotController equipmentSlotDraggableObject = go.GetComponent<EquipmentSlotController>();
			if (equipmentSlotDraggableObject != null && equipmentSlotDraggableObject.Item != null) {
				// An equipment item is unequipped only into an empty slot; a drop on an occupied
				// slot does nothing, and no clothing check is made here.
				if (Item != null) {
					return;
				}

				Item = equipmentSlotDraggableObject.Item;
				equipmentSlotDraggableObject.Item = null;
				UpdateView ();
				equipmentSlotDraggableObject.UpdateView ();
			}
		}
	}
}
