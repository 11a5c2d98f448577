/*
 * Defines the second wallpaper wall with a doorway. It needs a workbench, is built from 8 bricks
 * and 4 paper, and uses WallDoorWallpaper2 prefabs plus the shared door prefab.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;


namespace Assets.Scripts.Models.Items.Construction
{
	public class Wallpaper2WallDoor : ConstructionItem
	{
		public Wallpaper2WallDoor()
		{
			NeedWorkbench = true;
			Name = "Wallpaper2WallDoor";
			// Shares Wallpaper1WallDoor's localized key, price and recipe; only the icon and
			// prefab paths differ.
			LocalizedName = "item-wallpaper_wall_door";
			LocalizedType = "item_type-construction";
			Description = "item_type-construction_descr";
			IconSprite = "Wallpaper2WallDoor";
			CraftTime = 25;
			CraftPointsToLearn = 0.3f;
			ShopPrice = 40;
			ConstructionPrefab = "Prefabs/HouseCraft/WallpaperWalls/WallDoorWallpaper2";
			ConstructionPrefabTemplate = "Prefabs/HouseCraft/WallpaperWalls/WallDoorWallpaper2Template";
			AdditionalItemPrefab = "Prefabs/HouseCraft/Doors/Door";
			ConstructionType = ConstructionObjectType.Wall;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new Brick(), 8},
				{new Paper(), 4}
			};
		}
	}
}
