/*
 * Defines a small gasoline generator as an item that is placed on the ground, not held. Its
 * constructor fills inherited ItemBase fields, including a ground placement prefab and a matching
 * template prefab, and sets a recipe of 800 metal fragments and 32 wood.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Common
{
	public class GasGeneratorSmallItem : ItemBase
	{
		public GasGeneratorSmallItem()
		{
			Category = ItemCategory.Common;
			Name = "GasGeneratorSmall";
			LocalizedName = "item-gasoline_generator";
			LocalizedType = "item_type-generator";
			Description = "item_type-generator_descr";
			IconSprite = "Item_Gas_Generator_Small";
			GroundPlacementPrefab = "Prefabs/Items/PlacedItems/GasGeneratorSmall";
			GroundPlacementTemplatePrefab = "Prefabs/Items/PlacedItems/GasGeneratorSmallTemplate";
			CraftTime = 10;
			// At 1 this is the highest learning cost in the catalogue.
			CraftPointsToLearn = 1;
			// 1200 is the highest ShopPrice set among these items.
			ShopPrice = 1200;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new MetalFragment(), 800},
				{new WoodResource(), 32}
			};
		}
	}
}
