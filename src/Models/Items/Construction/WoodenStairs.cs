/*
 * Defines wooden stairs, a Stairs-type ConstructionItem built from 5 wood planks with CraftTime 30
 * and construction prefab and template paths.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
	public class WoodenStairs : ConstructionItem
	{
		public WoodenStairs()
		{
			Name = "Wooden Stairs";
			LocalizedName = "item-wooden_stairs";
			LocalizedType = "item_type-construction";
			Description = "item_type-construction_descr";
			IconSprite = "Wooden_Stairs";

			// No ShopPrice is set here, unlike the wood walls and ceiling.
			CraftTime = 30;
			CraftPointsToLearn = 0.3f;

			ConstructionPrefab = "Prefabs/HouseCraft/WoodenStairs";
			ConstructionPrefabTemplate = "Prefabs/HouseCraft/WoodenStairs_Template";
			// The only Stairs item; 5 planks, one more than a wood wall.
			ConstructionType = ConstructionObjectType.Stairs;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new WoodPlankItem(), 5}
			};
		}
	}
}
