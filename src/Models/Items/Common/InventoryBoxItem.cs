/*
 * Defines a storage box that is placed on the ground through a prefab and its template, and is
 * crafted from 30 wood with CraftTime 2.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Common
{
	public class InventoryBoxItem : ItemBase
	{
		public InventoryBoxItem()
		{
			Category = ItemCategory.Common;
			Name = "Inventory Box";
			LocalizedName = "item-inventory_box";
			LocalizedType = "item_type-other";
			Description = "item_type-other_descr";
			IconSprite = "Item_Inventory_Box";
			GroundPlacementPrefab = "Prefabs/Items/PlacedItems/InventoryBox";
			GroundPlacementTemplatePrefab = "Prefabs/Items/PlacedItems/InventoryBoxTemplate";
			CraftTime = 2;
			// 0.1 is the lowest CraftPointsToLearn here, shared with the small medkit and the
			// torch.
			CraftPointsToLearn = 0.1f;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new WoodResource(), 30}
			};
		}
	}
}
