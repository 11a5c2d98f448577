/*
 * Defines a brick wall with a doorway, a Wall-type ConstructionItem built from 8 bricks. It also
 * names a door prefab in AdditionalItemPrefab, next to its own construction prefab and template.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
	public class BrickWallDoor : ConstructionItem
	{
		public BrickWallDoor()
		{
			Name = "BrickWallDoor";
			LocalizedName = "item-brick_wall_door";
			LocalizedType = "item_type-construction";
			Description = "item_type-construction_descr";
			IconSprite = "BrickWallDoor";
			CraftTime = 25;
			CraftPointsToLearn = 0.3f;
			ShopPrice = 35;
			ConstructionPrefab = "Prefabs/HouseCraft/BrickWallDoor01";
			ConstructionPrefabTemplate = "Prefabs/HouseCraft/BrickWallDoor01_Template";
			// The same door prefab path is used by the wood, stone and wallpaper door walls.
			AdditionalItemPrefab = "Prefabs/HouseCraft/Doors/Door";
			ConstructionType = ConstructionObjectType.Wall;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new Brick(), 8}
			};
		}
	}
}
