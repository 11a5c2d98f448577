/*
 * Split dialog for moving part of a stack from one inventory slot to another. Show captures the
 * source holder and both slots and fills in the icon and text. While the dialog is shown, Update
 * labels the count picked on the scroll bar, and OnOkClicked performs the move and hides the
 * dialog.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
	public class MoveToInventoryPanel : MonoBehaviour
	{
		public UISprite IconSprite;
		public UILabel ItemNameLabel;
		public UILabel ItemDescriptionLabel;
		public UILabel AmountLabel;
		public UIScrollBar ScrollBar;

		public GameObject RootObject;

		private ItemHolder _item;
		private InventorySlotController _sourceSlot;
		private InventorySlotController _destSlot;

		private int _startImageHeight;

		public void Show(InventorySlotController sourceSlot, InventorySlotController destSlot)
		{
			_item = sourceSlot.Item;
			_sourceSlot = sourceSlot;
			_destSlot = destSlot;

			IconSprite.spriteName = _item.Item.IconSprite;
			_startImageHeight = IconSprite.height;
			GameHelper.SetSpriteSizeByHeight (IconSprite, _startImageHeight);
			ItemNameLabel.text = Localization.Get(_item.Item.LocalizedName);
			ItemDescriptionLabel.text = Localization.Get(_item.Item.LocalizedType);

			RootObject.SetActive(true);
		}

		public void Hide()
		{
			RootObject.SetActive(false);
		}

		private void Update()
		{
			if (_item != null)
			{
				// The count is the scroll bar value times the amount, truncated, so 0.35 of 10
				// shows "3 / 10".
				AmountLabel.text = ((int)(ScrollBar.value * _item.Amount)).ToString() + " / " + _item.Amount;
			}
		}

		public void OnOkClicked()
		{            
			if (_item != null)
			{
				int movingValue = (int)(ScrollBar.value * _item.Amount);

				// A count of 0 moves nothing but still hides the dialog.
				if (movingValue > 0)
				{
					// For the whole stack, the code merges it into an equal stackable item, swaps
					// it with a different item, or moves it into an empty slot; the source holder
					// is removed from its inventory when it merges or moves.
					if (movingValue == _item.Amount) {
						if (_destSlot.Item != null) {
							if (_destSlot.Item.Item.Name == _sourceSlot.Item.Item.Name && _sourceSlot.Item.Item.IsStackable) {
								_destSlot.Item.ChangeAmount (movingValue);
								_sourceSlot.Inventory.Remove (_sourceSlot.Item);
								_sourceSlot.Item = null;
							} else {
								var temp = _destSlot.Item;
								_destSlot.Item = _sourceSlot.Item;
								_sourceSlot.Item = temp;
							}
						} else {
							_destSlot.Item = _sourceSlot.Item;
							_sourceSlot.Inventory.Remove (_sourceSlot.Item);
							_sourceSlot.Item = null;
						}
					} else if (movingValue < _item.Amount) {
						if (_destSlot.Item == null) {
							// For a partial move, the factory makes a new holder of movingValue
							// items by name and the source loses the same count, so moving 3 of 10
							// leaves 7.
							_destSlot.Item = FactoryManager.ItemHolderFactory.GetItem(_sourceSlot.Item.Item.Name, movingValue);
							_sourceSlot.Item.ChangeAmount(-movingValue);
						} else if (_destSlot.Item.Item.Name == _sourceSlot.Item.Item.Name && _sourceSlot.Item.Item.IsStackable) {
							_destSlot.Item.ChangeAmount (movingValue);
							_sourceSlot.Item.ChangeAmount(-movingValue);
						} else {
							// If the target slot holds a different item, the new holder goes into
							// the destination inventory through Add, and the source is reduced
							// only when Add returns true.
							if (_destSlot.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem(_sourceSlot.Item.Item.Name, movingValue))) {
								_sourceSlot.Item.ChangeAmount(-movingValue);
							}
						}
					}

					_destSlot.UpdateView();
					_sourceSlot.UpdateView();
				}
			}

			Hide();
		}

		public void OnCancelClicked()
		{
			Hide();
		}
	}
}
