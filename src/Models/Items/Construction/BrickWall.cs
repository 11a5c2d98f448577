/*
 * Defines a plain brick wall, a Wall-type ConstructionItem built from 6 bricks, with a
 * construction prefab and template but no AdditionalItemPrefab.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
	public class BrickWall : ConstructionItem
	{
		public BrickWall()
		{
			Name = "BrickWall";
			LocalizedName = "item-brick_wall";
			LocalizedType = "item_type-construction";
			Description = "item_type-construction_descr";
			IconSprite = "BrickWall";
			CraftTime = 25;
			CraftPointsToLearn = 0.25f;
			ShopPrice = 25;
			ConstructionPrefab = "Prefabs/HouseCraft/BrickWall_01";
			ConstructionPrefabTemplate = "Prefabs/HouseCraft/BrickWall_01_Template";
			ConstructionType = ConstructionObjectType.Wall;

			// The fewest bricks of the brick walls; the door and window variants take 8 and 9.
			Recipe = new Dictionary<ItemBase, int>
			{
				{new Brick(), 6}
			};
		}
	}
}
