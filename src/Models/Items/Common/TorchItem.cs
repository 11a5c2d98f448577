/*
 * Defines a torch crafted from 2 cloth and 5 wood. It names a Prefab and an InHandPrefab instead
 * of ground placement prefabs.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Common
{
	public class TorchItem : ItemBase
	{
		public TorchItem()
		{
			Category = ItemCategory.Common;
			Name = "Torch";
			LocalizedName = "item-torch";
			LocalizedType = "item_type-other";
			Description = "item_type-other_descr";
			IconSprite = "Item_Torch";
			Prefab = "Prefabs/Items/TorchItem";
			// The only item among these that sets InHandPrefab.
			InHandPrefab = "Prefabs/Items/TorchItemInHand";
			CraftTime = 10;
			CraftPointsToLearn = 0.1f;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new Cloth(), 2},
				{new WoodResource(), 5}
			};
		}
	}
}
