/*
 * Defines a plain wooden wall, a Wall-type ConstructionItem built from 4 wood planks with a
 * construction prefab and template and no AdditionalItemPrefab.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
	public class WoodWall : ConstructionItem
	{
		public WoodWall()
		{
			Name = "Wood Wall";
			LocalizedName = "item-wooden_wall";
			LocalizedType = "item_type-construction";
			Description = "item_type-construction_descr";
			IconSprite = "Wood_Wall";
			CraftTime = 25;
			// Learned for 0.25 points, below the 0.3 of the wood door and window walls.
			CraftPointsToLearn = 0.25f;
			ShopPrice = 50;
			ConstructionPrefab = "Prefabs/HouseCraft/WoodenWall_01";
			ConstructionPrefabTemplate = "Prefabs/HouseCraft/WoodenWall_01_Template";
			ConstructionType = ConstructionObjectType.Wall;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new WoodPlankItem(), 4}
			};
		}
	}
}
