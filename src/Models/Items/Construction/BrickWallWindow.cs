/*
 * Defines a brick wall with a window, a Wall-type ConstructionItem built from 9 bricks. A window
 * prefab is named in AdditionalItemPrefab, next to its own construction prefab and template.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
	public class BrickWallWindow : ConstructionItem
	{
		public BrickWallWindow()
		{
			Name = "BrickWallWindow";
			LocalizedName = "item-brick_wall_window";
			LocalizedType = "item_type-construction";
			Description = "item_type-construction_descr";
			IconSprite = "BrickWallWindow";
			CraftTime = 25;
			CraftPointsToLearn = 0.3f;
			ShopPrice = 40;
			ConstructionPrefab = "Prefabs/HouseCraft/BrickWallWindow01";
			ConstructionPrefabTemplate = "Prefabs/HouseCraft/BrickWallWindow01_Template";
			// Window_Basic_1 is shared with the wood and wallpaper window walls.
			AdditionalItemPrefab = "Prefabs/HouseCraft/Windows/Window_Basic_1";
			ConstructionType = ConstructionObjectType.Wall;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new Brick(), 9}
			};
		}
	}
}
