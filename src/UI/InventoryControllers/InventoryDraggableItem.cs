/*
 * Drag preview that shows an item holder's localized name, amount and icon; the slot controllers
 * create it on drag start and call Init with the dragged holder.
 */
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
	public class InventoryDraggableItem : MonoBehaviour
	{
		public UISprite IconSprite;
		public UILabel ItemNameLabel;
		public UILabel ItemAmountLabel;

		public void Init(ItemHolder itemHolder) {
			ItemNameLabel.text = Localization.Get (itemHolder.Item.LocalizedName);
			ItemAmountLabel.text = itemHolder.Amount.ToString ();
			IconSprite.spriteName = itemHolder.Item.IconSprite;
			GameHelper.SetSpriteSizeByHeight (IconSprite, IconSprite.height);
		}
	}
}
